using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.Interfaces
{
    /// <summary>
    /// A communication whose devices can be found by IP address and given default network settings.
    /// The defaults, which are IP, router, mask and DNS, are chosen per channel. Tips holds strings
    /// for display.
    /// </summary>
    public interface IDhcpConfigurableCommunication : ICommunication
    {
        IReadOnlyList<string> Tips { get; }

        Task<Device> FindDeviceAsync(IPAddress address, string password, CancellationToken cancellationToken);
        IPAddress GetDefaultIp(CommunicationChannel channel);
        IPAddress GetDefaultRouter(CommunicationChannel channel);
        IPAddress GetDefaultMask(CommunicationChannel channel);
        IPAddress GetDefaultDns(CommunicationChannel channel);
    }
}
