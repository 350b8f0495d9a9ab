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
        Error,
        // Names of the same statuses used by the calibration cases
        None = Empty,
        NoCalibration = Empty,
        Uncalibrated = Empty,
        CalibrationNoExists = Empty,
        New = Empty,
        Calculation = Calculated,
        Ok = Written,
        Calibrated = Written,
        Fail = Error,
        CalibrationError = Error,
        WriteFail = Error
    }

    [System.Flags]
    public enum SettingsType
    {
        Default = 0,        //свойства по умолчанию
        Checked = 1,        //свойства контроллируемой ячейки
        Signal = 2,         //свойства регистрируемого сигнала
        Measuring = 4,      //свойства измеряемого сигнала
        Checkpoint = 8,     //свойства контрольной (реперной) точки
        CalibrationParameter = 16, //свойства константы калибровки
        Status = 32,        //свойства ячейки статуса
        Static = 64,
        ColorUnvalidation = 128,
        ReadOnly = 256,
        Edit = 512,
        ColorCalibrationInvalidationEditable = 1024,
        Validation = 2048,
        NotBestFit = 4096,
        ColumnHeaderValue = 8192,
        EmptyHeader = 16384,
        Centred = 32768,
        FitFirstColumn = 65536,
        MeasuringColumn = 131072,
        CoefColumn = 262144,
        None = Default,
        All = Edit | Validation | ColorCalibrationInvalidationEditable
    }

    public enum TypeFixedError
    {
        SignalUnstable,
        NoSignal
    }
}
