namespace CalibrationCaseCommon.Logging
{
    /// <summary>
    /// JournalTemplateSelector picks a different template for each kind.
    /// </summary>
    public enum TypeCaseLog 
    {
        Log,
        Instruction,
        // Names used by the calibration cases: each is shown in the log or in the instructions
        Common = Log,
        Empty = Log,
        Calculat = Log,
        InformationCalibration = Log,
        Information = Instruction,
        ImportantInformationInstructions = Instruction
    }

    public enum TypeCaseLogMessage
    {
        Trace,
        Warning,
        Error,
        Info,
        User
    }
}

namespace CalibrationCaseCommon.Logging
{
    /// <summary>
    /// Запись журнала: Kind decides whether it is shown in the log or in the instructions.
    /// </summary>
    public class CaseLogMessage
    {
        public CaseLogMessage(string message, TypeCaseLog kind, TypeCaseLogMessage type)
        {
            Time = System.DateTime.Now;
            Message = message;
            Kind = kind;
            Type = type;
        }

        public System.DateTime Time { get; }

        public string Message { get; }

        public TypeCaseLog Kind { get; }

        public TypeCaseLogMessage Type { get; }
    }

    /// <summary>
    /// Raised for each new entry; Kind is the entry's kind.
    /// </summary>
    public class CaseLogEventArgs : System.EventArgs
    {
        public CaseLogEventArgs(CaseLogMessage message)
        {
            Message = message;
        }

        public CaseLogMessage Message { get; }

        public TypeCaseLog Kind => Message.Kind;
    }
}
