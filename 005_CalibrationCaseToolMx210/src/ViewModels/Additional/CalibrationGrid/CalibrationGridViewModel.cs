namespace CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid
{
    /// <summary>
    /// Данные ячейки таблицы калибровки: the grid binds a cell to RowData.Row.&lt;row property&gt;.
    /// </summary>
    public class CalibrationGridViewModel
    {
        public GridRowData RowData { get; set; }
    }

    /// <summary>
    /// Данные строки таблицы калибровки
    /// </summary>
    public class GridRowData
    {
        public CGridRowViewModel Row { get; set; }
    }
}
