/*
 * Base for device services, each of which exposes a Name.
 */
using Configurer.CommonObjects.CommunicationClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    public interface IDeviceService
    {
        string Name { get; }
    }
}
