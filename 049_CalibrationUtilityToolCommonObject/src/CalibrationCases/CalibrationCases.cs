using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Controls;
using Calibration.Configuration;
using CalibrationUtilityTool.CommonObject.DeviceMap;

namespace CalibrationUtilityTool.CommonObject.CalibrationCases
{
    /// <summary>
    /// Модуль калибровки, found by MEF as [Export(typeof(ICalibrationCaseModule))] with the metadata
    /// "TypeName".
    /// </summary>
    public interface ICalibrationCaseModule
    {
        string Title { get; }

        ICalibrationCase CreateCase(object parent, Device dev, ConfigurationCase config, ICalibrationParameterUtility calibrationUtil);

        ICalibrationView CreateView(object parent, Device dev, IConfigurationMap map, ICalibrationParameterUtility calibrationUtil);

        ICalibrationParameterUtility CreateCalibrationUtility(Device dev);
    }

    /// <summary>
    /// Представление модуля, shown by the host
    /// </summary>
    public interface ICalibrationPlg
    {
        ContentControl View { get; }

        INotifyPropertyChanged ViewModel { get; }
    }

    /// <summary>
    /// Режим калибровки
    /// </summary>
    public interface ICalibrationCase
    {
        bool InProgress { get; }

        Task BeginCalibration();

        void EndCalibration();

        bool CheckPossibleToClose();

        Task<byte[]> SaveAllCalibrationParameters();

        Task RestoreAllCalibrationParameters(byte[] data);
    }

    /// <summary>
    /// Режим просмотра калибровочных коэффициентов
    /// </summary>
    public interface ICalibrationView
    {
        Task LoadCalibrationParameters();
    }

    /// <summary>
    /// Чтение и запись всех калибровочных коэффициентов прибора (резервная копия)
    /// </summary>
    public interface ICalibrationParameterUtility
    {
        Task<byte[]> ReadAllCalibrationParameter();

        Task<object> ReadAllCalibrationParameterAsBundle();

        Task WriteAllCalibrationParameter(byte[] data);

        Task WriteCalibrationParameterAsBundle(object parametr);
    }
}
