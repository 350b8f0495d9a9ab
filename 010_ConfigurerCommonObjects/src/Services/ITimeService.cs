using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Device service that reads and sets device time, and reports whether time zone sync is
    /// supported.
    /// </summary>
    public interface ITimeService : IDeviceService
    {
        bool CanSyncTimeZone { get; }
        Task<DeviceTimeInfo> GetTimeInfo();
        Task SetTime(DeviceTimeInfo deviceTimeInfo);
    }
}
