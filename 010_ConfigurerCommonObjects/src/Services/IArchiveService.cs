using System.Threading.Tasks;
using Configurer.CommonObjects.ArchiveClasses;
using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.Services
{
    /// <summary>
    /// Device service that reads an archive from a given source asynchronously.
    /// </summary>
    public interface IArchiveService : IDeviceService
    {
        Task<Archive> ReadArchive(string source);
    }
}
