namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    /// <summary>
    /// CalibrationStatusConverter maps each value to text. A value without a case there is shown
    /// unconverted.
    /// </summary>
    public enum CalibrationStatus
    {
        Empty,
        InFixation,
        Calculated,
        Written,
        Error
    }

    public enum SettingsType
    {
        Default,        //свойства по умолчанию
        Checked,        //свойства контроллируемой ячейки
        Signal,         //свойства регистрируемого сигнала
        Measuring,      //свойства измеряемого сигнала
        Checkpoint,     //свойства контрольной (реперной) точки
        CalibrationParameter, //свойства константы калибровки
        Status          //свойства ячейки статуса
    }

    public enum TypeFixedError
    {
        SignalUnstable,
        NoSignal
    }
}
