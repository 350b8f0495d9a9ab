/*
 * Writes polled parameter values into one CSV log per device.
 */
namespace GraphicsUtility.App.Services.LogFileService;

public interface ILogFileService
{
    void AddWriter(DeviceLogFileInfo logFileInfo);

    void LogParameters(IList<ParameterInfo> parameterInfos, DateTime pollingStart);
}
