using System;
using System.Xml.Serialization;

namespace Jalmenex.CommonConfiguration.Services {

    /// <summary>
    /// Сервис обновления прошивки используемый при обновлении прошивки из загруженных файлов
    /// </summary>
    [Serializable]
    public abstract class FirmwareLocalUpdateService : FirmwareService {

        /// <summary>
        /// Имя файла с конфигурационными данными
        /// </summary>
        [XmlAttribute]
        public string FirmwareInfoFileName { get; set; }
    }
}
