using System.Collections.Generic;
using CommonMxCommunication.DeviceStructs;
using Configurer.CommonObjects.DeviceInfoClasses;

namespace CommonMxCommunication.Interfaces
{
    /// <summary>
    /// Sets the options of one node of the device tree.
    /// </summary>
    public interface ITreeOptionAnalist
    {
        void SetNodeOptions(Node node, List<AdditionalStatus> additionalStatuses);
    }
}
