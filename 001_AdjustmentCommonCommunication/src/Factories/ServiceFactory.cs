/*
 * Builds the named service map handed to a device's communication object, holding the single entry
 * "OnlineCheckService" when it returns. Any protocol name containing MODBUS in any letter case is
 * folded to "Modbus", so RTU and TCP share the same online-check parameters. A name that matches
 * no case does not throw here; it gives that service an empty parameter list.
 */
using System.Linq;

namespace Adjustment.CommonCommunication.Factories
{
    using System;
    using System.Collections.Generic;
    using CalibrationUtilityTool.CommonObject.Communication;
    using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
    using Services;
    internal static class ServiceFactory
    {
        internal static IReadOnlyDictionary<string, IDeviceService> CreateServices(
            string configurationProtocol ,
            IDeviceCommunicationSettings settings)
        {
            var services = new Dictionary<string, IDeviceService>();
            IEnumerable<Parameter> onlineParameterSet = new List<Parameter>();
            // For example, "Modbus TCP" upper-cases to "MODBUS TCP", which contains MODBUS, so the
            // name becomes "Modbus".
            if (
                configurationProtocol.ToUpperInvariant()
                    .Contains("MODBUS"))
                configurationProtocol = "Modbus";
            switch (configurationProtocol)
            {
                case "Modbus":
                    onlineParameterSet = OnlineCheckParameterFactory.GetModbusParameter();
                    break;
                case "Jalmenex":
                    throw new NotImplementedException();
            }
            
            services.Add("OnlineCheckService", new OnlineCheckService(onlineParameterSet));
            return services;
        }
    }
}
