using System.Collections.Generic;
using CommonMxCommunication.Communications;
using CommonMxCommunication.DeviceStructs;
using Configurer.CommonObjects.DeviceInfoClasses;

namespace CommonMxCommunication.Interfaces
{
    /// <summary>
    /// Adds to the communication the services the parsed device offers.
    /// </summary>
    public interface IDeviceFunctionAnalyst
    {
        void ServiceAnalysys(MxProtocolDevice device, MxDeviceCommunication communication, List<AdditionalStatus> additionalStatuses);
    }
}
