/*
 * Contract for a calibration plugin's main view model: name, asynchronous polling start and stop,
 * close check and disposal.
 */
using System.Threading.Tasks;
using CalibrationCaseCommon.Factories;

namespace CalibrationCaseCommon.Interface
{
    public interface ICalibrationMainViewModel 
    {
        string PluginName { get; }

        void Dispose();

        Task PollingStart();

        void PollingStop();

        bool CheckPossibleToClose();
    }
}
