using CalibrationCaseCommon.ViewModels.GridViewModel;

namespace CalibrationCaseCommon.Builders
{
    /// <summary>
    /// Строитель грида калибровки: Build runs the steps in column order; each step does nothing
    /// unless a derived builder overrides it.
    /// </summary>
    public abstract class GridBuilder
    {
        public GridViewModelBase Grid { get; protected set; }

        public void Build()
        {
            CreateGrid();
            SetNumberColumn();
            SetSignalColumn();
            SetMeasuringColumn();
            SetCoefficientColumn();
            SetStatusColumn();
            SetRows();
            SetInstruction();
            SetSchema();
        }

        public virtual void CreateGrid() { }

        public virtual void SetNumberColumn() { }

        public virtual void SetSignalColumn() { }

        public virtual void SetMeasuringColumn() { }

        public virtual void SetCoefficientColumn() { }

        public virtual void SetStatusColumn() { }

        public virtual void SetRows() { }

        public virtual void SetInstruction() { }

        public virtual void SetSchema() { }
    }
}
