/*
 * Assembles a Device in the order its parts depend on: first the protocol's service map, then the
 * communication object that receives that map, then the Device. The Device gets a null first
 * argument, that communication and a new ParameterFactory.
 */
using System.Collections.Generic;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;


namespace Adjustment.CommonCommunication.Factories
{
    public static class DeviceFactory
    {
        public static Device CreateDevice(IDeviceCommunicationSettings settings, string configurationProtocol)
        {
            IReadOnlyDictionary<string, IDeviceService> services = ServiceFactory.CreateServices(configurationProtocol, settings);
            IDeviceCommunication communication = DeviceCommunicationFactory.CreateCommunication(configurationProtocol, services, settings);
            return new Device(null, communication, new ParameterFactory());
        }

    }
}
