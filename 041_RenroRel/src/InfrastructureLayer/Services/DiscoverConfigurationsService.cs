/*
 * Builds the list of device configurations from files on disk. The configured root folder is
 * scanned two levels deep: each top-level catalog gives a category and a display group, and the
 * files in its subfolders are the candidate configurations. Only names ending in the config
 * extension are read, and then only their metadata. A file that fails to read is logged and left
 * out, so one broken file does not stop the scan. A missing root folder gives an empty list.
 */
using Configurer.CommonObjects.ConfigurationClasses;
using CommunicationsUiControls.ViewModels;
using Jalmenex.CommonConfiguration;
using Jalmenex.Configuration;
using FenleLix.Localization.Properties;
using Jalmenex.Common.Tools.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenroRel.InfrastructureLayer.Services
{
    internal sealed class DiscoverConfigurationsService
    {
        /// <summary>
        /// Compared with EndsWith and no leading dot, so any file name ending in these characters
        /// qualifies.
        /// </summary>
        private const string ConfigFileExtension = "owencfg";

        /// <summary>
        /// Производит поиск файлов конфигурации устройства
        /// </summary>
        /// <returns>Список локальных конфигураций</returns>
        public IEnumerable<DeviceConfigurationViewModel> DiscoverConfigurations()
        {
            // No root folder means no configurations rather than an error.
            if (!Directory.Exists(Default.JalmenexDevicesConfigurationPath))
            {
                return Enumerable.Empty<DeviceConfigurationViewModel>();
            }

            return DiscoverConfigurationsForProtocol(Default.JalmenexDevicesConfigurationPath);
        }

        private IEnumerable<DeviceConfigurationViewModel> DiscoverConfigurationsForProtocol(string protocolConfigurationsPath)
        {
            var result = new List<DeviceConfigurationViewModel>();
            // Results are collected eagerly into a list, so the file system is read once, when
            // this method is called.
            foreach (var catalog in Directory.GetDirectories(protocolConfigurationsPath))
            {
                // A catalog without subfolders contributes nothing, so its group lookup is
                // skipped.
                if (!Directory.EnumerateDirectories(catalog).Any())
                {
                    continue;
                }

                var group = GetDeviceGroup(catalog);
                result.AddRange(DiscoverDeviceConfigurationsInCatalog(catalog, group));
            }

            return result;
        }


        private IEnumerable<DeviceConfigurationViewModel> DiscoverDeviceConfigurationsInCatalog(string catalog, string group)
        {
            var result = new List<DeviceConfigurationViewModel>();
            // Files lying directly in a catalog are not scanned; only files one level down, in its
            // subfolders, are read.
            foreach (var subCatalog in Directory.EnumerateDirectories(catalog))
            {
                // GetFiles is not recursive, so deeper folders are ignored.
                var files = Directory.GetFiles(subCatalog);

                result.AddRange(files
                    .Select(fileName => CreateDeviceConfigurationViewModel(catalog, fileName, group))
                    .Where(deviceConfigurationViewModel => deviceConfigurationViewModel != null));
            }

            return result;
        }

        private DeviceConfigurationViewModel CreateDeviceConfigurationViewModel(string catalog, string fileName, string group)
        {
            // Non-matching files become null and are removed by the Where filter in the caller.
            if (!fileName.EndsWith(ConfigFileExtension))
            {
                return null;
            }

            // Any reader or constructor exception is logged with the file name, and the file is
            // dropped from the list.
            try
            {
                return new DeviceConfigurationViewModel(
                    CreateFileDeviceConfiguration(catalog, fileName, group),
                    FenleLix.Brand.Properties.Resources.FileConfigurationProtocolName,
                    fileName);
            }
            catch (Exception exception)
            {
                JalmenexLogging.LogErrorException(GetType(), nameof(CreateDeviceConfigurationViewModel), fileName, exception);
                return null;
            }
        }

        private static string GetDeviceGroup(string catalog)
        {
            try
            {
                // The resource key is "GroupName" plus the catalog folder name; Path.GetFileName
                // returns that key unchanged because it holds no separator. For catalog "Relays"
                // the key is "GroupNameRelays", and without such a resource the group is "Relays".
                var str = Resources.ResourceManager.GetString(Path.GetFileName($"GroupName{Path.GetFileName(catalog)}"));
                return str ?? Path.GetFileName(catalog);
            }
            catch (Exception)
            {
                return Path.GetFileName(catalog);
            }
        }

        /// <summary>
        /// Создает конфигурацию на основе выбранного файла
        /// </summary>
        /// <param name="fileName">Файл конфигурации</param>
        /// <returns>Конфигурация устройства</returns>
        private static FileDeviceConfiguration CreateFileDeviceConfiguration(string catalog, string fileName, string group)
        {
            // Only metadata is read here; the full configuration is loaded later by
            // LoadDeviceConfigurationService.
            ConfigurationReader.ReadMetaData(fileName, out var protocolId, out var name, out var version, out var date);

            // The category is the top-level catalog name, not the subfolder the file lies in: for
            // root/Relays/X/a.owencfg the category is "Relays".
            var category = catalog.Split(Path.DirectorySeparatorChar).Last();
            
            return new FileDeviceConfiguration(protocolId, category, name, group, version, date, fileName);
        }
    }
}
