using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.DataTypes;

namespace Jalmenex.CommonConfiguration {
    /// <summary>
    /// Чтение файлов конфигурации устройств (<see cref="DeviceConfiguration"/> в XML)
    /// </summary>
    public static class ConfigurationReader {
        /// <summary>
        /// Значения по умолчанию хранятся как object, поэтому их типы передаются сериализатору явно
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DeviceConfiguration),
            new[] {typeof(Enumeration), typeof(EnumValue), typeof(FixPoint)});

        /// <summary>
        /// Чтение конфигурации устройства из файла
        /// </summary>
        /// <param name="path">Путь к файлу конфигурации</param>
        /// <returns>Конфигурация устройства</returns>
        public static DeviceConfiguration ReadConfiguration(string path) {
            using (var stream = File.OpenRead(path)) {
                return (DeviceConfiguration) Serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Чтение описания устройства без чтения всей конфигурации
        /// </summary>
        /// <param name="path">Путь к файлу конфигурации</param>
        /// <param name="name">Краткое имя устройства</param>
        /// <param name="fullName">Полное имя устройства</param>
        /// <param name="version">Версия конфигурации</param>
        public static void ReadMetaData(string path, out string name, out string fullName, out string version) {
            ReadMetaData(path, out _, out name, out fullName, out version, out _);
        }

        /// <summary>
        /// Чтение описания устройства без чтения всей конфигурации
        /// </summary>
        /// <param name="path">Путь к файлу конфигурации</param>
        /// <param name="protocolId">Глобальный идентификатор конфигурации</param>
        /// <param name="name">Краткое имя устройства</param>
        /// <param name="version">Версия конфигурации</param>
        /// <param name="date">Дата создания конфигурации</param>
        public static void ReadMetaData(string path, out Guid protocolId, out string name, out string version, out string date) {
            ReadMetaData(path, out protocolId, out name, out _, out version, out date);
        }

        private static void ReadMetaData(string path, out Guid uniqueId, out string name, out string fullName, out string version, out string date) {
            // Only the root element's attributes are read, the node tree is skipped.
            using (var reader = XmlReader.Create(path)) {
                reader.MoveToContent();
                if (reader.LocalName != nameof(DeviceConfiguration)) {
                    throw new InvalidDataException(path);
                }
                uniqueId = Guid.Parse(reader.GetAttribute(nameof(DeviceConfiguration.UniqueId)) ?? Guid.Empty.ToString());
                name = reader.GetAttribute(nameof(DeviceConfiguration.Name));
                fullName = reader.GetAttribute(nameof(DeviceConfiguration.FullName)) ?? name;
                version = reader.GetAttribute(nameof(DeviceConfiguration.Version));
                date = reader.GetAttribute(nameof(DeviceConfiguration.Date));
            }
        }
    }
}
