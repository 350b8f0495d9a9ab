using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;

namespace CalibrationUtilityTool.CommonObject.Communication
{
    /// <summary>
    /// Канал связи с прибором
    /// </summary>
    public interface IDeviceCommunication
    {
        Task<bool> CheckIsOnline();

        Task<Device> RereadDevice(string password, CancellationToken cancellationToken);

        Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters);

        /// <summary>
        /// A parameter that could not be read has no entry.
        /// </summary>
        Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters);

        Dictionary<string, IDeviceService> AvailableServices { get; }

        T GetService<T>() where T : class;
    }

    /// <summary>
    /// Служба прибора, доступная через канал связи
    /// </summary>
    public interface IDeviceService
    {
    }

    /// <summary>
    /// Настройки связи с прибором
    /// </summary>
    public interface IDeviceCommunicationSettings
    {
        string Address { get; }
    }
}
