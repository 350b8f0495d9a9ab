/*
 * Builds the case-selection panel from a case configuration and a device map as two direction view
 * models, one for input and one for output. Each is created through ViewModelSource. SetEditung
 * sets the same editing flag on both, and IsValid holds only when both directions are valid.
 */
using CalibrationCaseToolMx210.ViewModels.Additional;
using Calibration.Configuration;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseToolMx210.ViewModels
{
    /// <summary>
    /// Панель выбора методики калибровки: one strategy selection per direction.
    /// </summary>
    [POCOViewModel]
    public class CaseViewModel
    {
        public CaseViewModel(ConfigurationCase config, ConfigurationMap map)
        {
            // Both directions get the same config and map; only the TypeDirectionIO value differs.
            InputStrategies = ViewModelSource.Create(() => new DirectionCaseViewModel(config, map, TypeDirectionIO.Input));
            OutputStrategies = ViewModelSource.Create(() => new DirectionCaseViewModel(config, map, TypeDirectionIO.Output));
        }

        public virtual DirectionCaseViewModel InputStrategies { get; set; }

        public virtual DirectionCaseViewModel OutputStrategies { get; set; }

        /// <summary>
        /// Устанавливает возможность редактировать панель
        /// </summary>
        public void SetEditung(bool editing)
        {
            InputStrategies.Editing = editing;
            OutputStrategies.Editing = editing;
        }

        public virtual bool IsValid => InputStrategies.IsValid && OutputStrategies.IsValid;
    }
}
