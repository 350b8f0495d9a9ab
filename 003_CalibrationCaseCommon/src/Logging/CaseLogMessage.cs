namespace CalibrationCaseCommon.Logging
{
    /// <summary>
    /// JournalTemplateSelector picks a different template for each kind.
    /// </summary>
    public enum TypeCaseLog 
    {
        Log,
        Instruction
    }

    public enum TypeCaseLogMessage
    {
        Trace,
        Warning,
        Error
    }
}
