using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Device service that reads device information asynchronously.
    /// </summary>
    public interface IInfoService : IDeviceService
    {
        Task<DeviceInfo> GetDeviceInfo();
    }
}
