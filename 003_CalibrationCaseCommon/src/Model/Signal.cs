namespace CalibrationCaseCommon.Model
{
    /// <summary>
    /// Сигнал канала; the grids show it through SignalViewModel. Named by the Mx210 builders.
    /// </summary>
    public class Signal
    {
    }
}
