/*
 * Builds the list of available device configurations by scanning two folder trees named in the
 * application settings: one holds metadata config files and the other holds firmware files. Both
 * trees are walked the same way, as group folder, then device folder, then version folder, with
 * files picked by extension. The config-file scan takes every version folder, while the firmware
 * scan takes only the last one. Config-file entries come first, and a firmware entry is dropped
 * when a config entry has the same Id. A file that throws while being read is logged and skipped,
 * so one bad file does not stop the scan.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using FenleLix;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.Services;
using Jalmenex.Common.Tools.Logging;
using FenleLix.Localization.Properties;

namespace CommonMxCommunication.InfrastructureLayer.Details.Services
{
    public sealed class DiscoverConfigurationsService
    {
        private const string ConfigFileExtension = "owencfg";
        private const string FirmwareFileExtension = "fw";

        /// <summary>
        /// Each Id is the name of a device folder, so the filter hides firmware for any device that
        /// also has a config file. For example, config Id "TRM" hides firmware Id "trm", because
        /// the match ignores case. The firmware scan runs at once, but the Where and Concat are
        /// lazy, so the filter runs each time the result is enumerated.
        /// </summary>
        public IEnumerable<IDeviceConfiguration> DiscoverConfigurations()
        {
            var configurationsFromConfigFiles = DiscoverConfigurationsByConfigFiles();
            var configurationsFromFirmwareFiles = DiscoverConfigurationsByFirmwareFiles()
                .Where(conf => !configurationsFromConfigFiles.Any(item => string.Equals(item.Id, conf.Id, StringComparison.CurrentCultureIgnoreCase)));

            return configurationsFromConfigFiles.Concat(configurationsFromFirmwareFiles);
        }

        #region Старые конфигурации

        private IEnumerable<IDeviceConfiguration> DiscoverConfigurationsByConfigFiles()
        {
            // A missing root folder yields an empty sequence instead of a directory exception.
            if (!Directory.Exists(Jalmenex.Configuration.Default.AutoDetectionDevicesConfigurationPath))
            {
                return Enumerable.Empty<IDeviceConfiguration>();
            }

            return DiscoverConfigurationsByConfigFilesForProtocol(Jalmenex.Configuration.Default.AutoDetectionDevicesConfigurationPath);
        }

        private IEnumerable<IDeviceConfiguration> DiscoverConfigurationsByConfigFilesForProtocol(string protocolConfigurationsPath)
        {
            var configurations = new List<IDeviceConfiguration>();

            // Group folders with no subfolders are skipped, so their files are never read.
            foreach (var catalog in Directory.GetDirectories(protocolConfigurationsPath)
                .Where(dir => Directory.EnumerateDirectories(dir).Any())
                )
            {
                var group = GetDeviceGroup(catalog);

                configurations.AddRange(DiscoverDeviceConfigurationsByConfigFilesInCatalog(catalog, group));
            }

            return configurations;
        }

        private static string GetDeviceGroup(string catalog)
        {
            try
            {
                // Looks up a localized resource whose key is "GroupName" plus the folder name, so
                // folder "Meters" looks up "GroupNameMeters". If the resource is absent (null) or
                // the lookup throws, the raw folder name is used.
                return Resources.ResourceManager.GetString(Path.GetFileName("GroupName" + Path.GetFileName(catalog)))
                       ?? Path.GetFileName(catalog);
            }
            catch (Exception)
            {
                return Path.GetFileName(catalog);
            }
        }

        private IEnumerable<IDeviceConfiguration> DiscoverDeviceConfigurationsByConfigFilesInCatalog(string catalog, string group)
        {
            List<IDeviceConfiguration> configurations = new List<IDeviceConfiguration>();

            // Expects the layout catalog\device\version\files. Every version folder is read, so
            // one device with three version folders can give three entries sharing one Id.
            foreach (var directory in Directory.GetDirectories(catalog))
            {
                if (Directory.EnumerateDirectories(directory).Any())
                {
                    foreach (var deviceCatalog in Directory.EnumerateDirectories(directory))
                    {
                        configurations.AddRange(Directory.GetFiles(deviceCatalog)
                            .Select(fileName => DiscoverDeviceConfigurationByConfigFile(directory, fileName, @group))
                            .Where(deviceConfiguration => deviceConfiguration != null));
                    }
                }
            }

            return configurations;
        }

        private IDeviceConfiguration DiscoverDeviceConfigurationByConfigFile(string catalog, string fileName, string group)
        {
            // The suffix is matched without a dot and with case, so "a.OWENCFG" is rejected.
            // Rejected files return null, and the caller's Where removes them.
            if (!fileName.EndsWith(ConfigFileExtension))
            {
                return null;
            }

            try
            {
                return CreateFileDeviceConfigurationByConfigFile(catalog, fileName, @group);
            }
            catch (Exception ex)
            {
                // Any failure, including a malformed file, is logged with the file name and turned
                // into null rather than ending the scan.
                JalmenexLogging.LogErrorException(typeof (DiscoverConfigurationsService), "DiscoverDeviceConfigurationByConfigFile", fileName, ex);
                return null;
            }
        }

        private static FileDeviceConfiguration CreateFileDeviceConfigurationByConfigFile(string catalog, string fileName, string group)
        {
            Guid uniqueId;
            string name;
            string version;
            string targetFilePath;
            string hash;

            ReadMetaData(fileName, out uniqueId, out name, out version, out targetFilePath, out hash);

            // Splits only on backslashes, so the Id is the last segment of a Windows-style path.
            // For example, "C:\cfg\Meters\TRM" gives "TRM".
            string id = catalog.Split('\\').Last();
            // The Path from the metadata is resolved against the config file's own folder. If that
            // Path is rooted, Path.Combine returns it unchanged.
            var path = Path.Combine(Path.GetDirectoryName(fileName), targetFilePath);
            return new FileDeviceConfiguration(uniqueId, id, name, group, version, hash, path);
        }

        /// <summary>
        /// Outputs start at defaults: an empty Guid, the file name as name, and empty strings. Only
        /// the second line of the file is parsed, and the first is read and discarded. A file with
        /// fewer than two lines leaves description null, so Regex.Match throws. In this class, that
        /// exception is caught and logged by the caller.
        /// </summary>
        public static void ReadMetaData(string filePath, out Guid uniqueId, out string name, out string version, out string targetFilePath, out string hash)
        {
            var fileInfo = new FileInfo(filePath);
            uniqueId = Guid.Empty;
            name = Path.GetFileName(filePath);
            version = "";
            targetFilePath = "";
            hash = "";

            using (var file = fileInfo.OpenRead())
            using (var reader = new StreamReader(file))
            {
                string description = null;
                for (int i = 0; i < 2; i++)
                {
                    description = reader.ReadLine();
                }

                // Each attribute is matched on its own with a lazy group, so a value ends at its
                // first closing quote, and an absent attribute keeps its default. The patterns are
                // not anchored, so the first attribute whose name ends with the searched word
                // supplies the value.
                var uniqueIdMatch = Regex.Match(description, "UniqueId=\"(.*?)\"");
                if (uniqueIdMatch.Success)
                {
                    // Guid.Parse throws FormatException when the UniqueId text is not a valid
                    // GUID.
                    uniqueId = Guid.Parse(uniqueIdMatch.Groups[1].Value);
                }

                var nameMatch = Regex.Match(description, "Name=\"(.*?)\"");
                if (nameMatch.Success)
                {
                    name = nameMatch.Groups[1].Value;
                }

                var versionMatch = Regex.Match(description, "Version=\"(.*?)\"");
                if (versionMatch.Success)
                {
                    version = versionMatch.Groups[1].Value;
                }

                var pathMatch = Regex.Match(description, "Path=\"(.*?)\"");
                if (pathMatch.Success)
                {
                    targetFilePath = pathMatch.Groups[1].Value;
                }

                var hashMatch = Regex.Match(description, "Hash=\"(.*?)\"");
                if (hashMatch.Success)
                {
                    hash = hashMatch.Groups[1].Value;
                }
            }
        }

        #endregion

        #region Новые конфигурации - прошивки с HEADER'ами
        /// <summary>
        /// This method is public and also feeds DiscoverConfigurations. It returns an empty
        /// sequence when the firmware root folder is missing.
        /// </summary>
        public IEnumerable<IDeviceConfiguration> DiscoverConfigurationsByFirmwareFiles()
        {
            if (!Directory.Exists(Jalmenex.Configuration.Default.AutoDetectionFirmwareFilesPath))
            {
                return Enumerable.Empty<IDeviceConfiguration>();
            }

            return DiscoverConfigurationsByFirmwareFilesForProtocol(Jalmenex.Configuration.Default.AutoDetectionFirmwareFilesPath);
        }

        private IEnumerable<IDeviceConfiguration> DiscoverConfigurationsByFirmwareFilesForProtocol(string protocolConfigurationsPath)
        {
            List<IDeviceConfiguration> configurations = new List<IDeviceConfiguration>();

            foreach (var catalog in Directory.GetDirectories(protocolConfigurationsPath)
                .Where(dir => Directory.EnumerateDirectories(dir).Any())
                )
            {
                var group = GetDeviceGroup(catalog);
                configurations.AddRange(DiscoverDeviceConfigurationsByFirmwareFilesInCatalog(catalog, group));
            }

            return configurations;
        }

        private IEnumerable<IDeviceConfiguration> DiscoverDeviceConfigurationsByFirmwareFilesInCatalog(string catalog, string group)
        {
            var configurations = new List<IDeviceConfiguration>();

            foreach (var directory in Directory.GetDirectories(catalog))
            {
                if (Directory.EnumerateDirectories(directory).Any())
                {
                    // Only the last version folder is used; numeric folder names are ordered by
                    // value, others by name.
                    var deviceCatalog = Directory.GetDirectories(directory)
                        .OrderBy(dir => { int number; return int.TryParse(Path.GetFileName(dir), out number) ? number : int.MinValue; })
                        .ThenBy(dir => dir)
                        .Last();

                    // Non-numeric version folders sort below all numbers. For example, "2", "10"
                    // and "beta" order as beta, 2, 10, so the files come from "10". A non-numeric
                    // folder is chosen only when no folder name is numeric.
                    configurations.AddRange(Directory.GetFiles(deviceCatalog)
                        .Select(fileName => DiscoverDeviceConfigurationByFirmwareFile(directory, fileName, group))
                        .Where(deviceConfiguration => deviceConfiguration != null)
                        );
                }
            }

            return configurations;
        }

        private IDeviceConfiguration DiscoverDeviceConfigurationByFirmwareFile(string catalog, string fileName, string group)
        {
            // The same dotless, case-sensitive suffix check is used, so any file name ending in
            // "fw" passes.
            if (!fileName.EndsWith(FirmwareFileExtension))
            {
                return null;
            }

            try
            {
                return CreateFileDeviceConfigurationByFirmwareFile(catalog, fileName, group);
            }
            catch (Exception ex)
            {
                JalmenexLogging.LogErrorException(typeof (DiscoverConfigurationsService), "DiscoverDeviceConfigurationByFirmwareFile", fileName, ex);
                return null;
            }
        }

        private static FileDeviceConfiguration CreateFileDeviceConfigurationByFirmwareFile(string catalog, string fileName, string group)
        {
            // Firmware files carry no metadata here. The entry gets an empty Guid, the Id as its
            // name, an empty version and hash, and the firmware file itself as its path.
            string id = catalog.Split('\\').Last();
            string name = id;
            string version = "";
            string hash = "";

            return new FileDeviceConfiguration(Guid.Empty, id, name, group, version, hash, fileName);
        }

        #endregion
    }
}
