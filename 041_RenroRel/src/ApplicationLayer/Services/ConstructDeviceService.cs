/*
 * Builds a Device from a loaded configuration. A null configuration becomes a placeholder device
 * carrying only an error status. Any other configuration is handed to DeviceFactory.
 */
using System.CodeDom;
using System.Collections.Generic;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Factories;
using Jalmenex.CommonConfiguration;

namespace RenroRel.ApplicationLayer.Services
{
    internal sealed class ConstructDeviceService
    {
        public Device ConstructDeviceFromConfiguration(DeviceConfiguration deviceConfiguration, 
            string configurationCategory, 
            string configurationName, 
            IDeviceCommunicationSettings communicationSettings,
            List<AdditionalStatus> additionalStatuses)
        {
            // On null, the category, communication settings and caller's status list are ignored.
            // The result keeps only the configuration name and one new error status with the
            // unknown-error text, and has no parameter catalogue or communication.
            if (deviceConfiguration == null)
            {
                return new Device(parameterCatalogue: null,
                    communication: null,
                    projectConfigurationName: configurationName,
                    statuses: new List<AdditionalStatus>
                    {
                        new AdditionalStatus(ErrorLevel.Error, Resources.FileConfiguration_UnknownError)
                    },
                    unknownData: null);
            }
            else
            {
                // Otherwise the caller's status list and category go to the factory unchanged.
                return DeviceFactory.CreateDevice(deviceConfiguration, communicationSettings, additionalStatuses, configurationCategory);
            }
        }
    }
}
