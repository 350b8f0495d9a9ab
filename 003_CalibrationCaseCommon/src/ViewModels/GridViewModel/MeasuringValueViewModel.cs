/*
 * Holds a nullable measured value for a grid row. Its parent must be a GridRowViewModel. Whenever
 * the value changes, the input-permission property is raised again. Input is allowed only when at
 * least one check point accepts input and the row's status also allows it.
 */
using System.Linq;
using CalibrationCaseCommon.Extensions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseCommon.ViewModels.GridViewModel
{
    [POCOViewModel]
    public class MeasuringValueViewModel : ISupportParentViewModel
    {
        public object ParentViewModel { get; set; }

        public MeasuringValueViewModel()
        {
            this.MeasuringValue = default(double?);
        }

        public virtual double? MeasuringValue { get; set; }

        /// <summary>
        /// Invoked by the POCO proxy when the virtual MeasuringValue changes, following the
        /// DevExpress On…Changed naming convention.
        /// </summary>
        protected void OnMeasuringValueChanged()
        {
            this.UpdateUI();
        }

        public bool CanInputMeasuringValue
        {
            get
            {
                return ((GridRowViewModel)ParentViewModel).CheckPoints.Any(chk => chk.CanInput)
                       && ((GridRowViewModel)ParentViewModel).CalibrationStatus.CanInput;
            }
        }

        public void UpdateUI()
        {
            this.RaisePropertyChanged(e => e.CanInputMeasuringValue);
        }
    }
}
