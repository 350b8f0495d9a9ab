/*
 * One progress report from a network scan. It carries a found device through IProgress.
 */
using Configurer.CommonObjects.ProjectClasses;

namespace Configurer.CommonObjects.CommunicationClasses
{
    public class ScanNetworkAsyncProgress
    {
        public ScanNetworkAsyncProgress(Device device)
        {
            Device = device;
        }

        public Device Device { get; private set; }
    }
}
