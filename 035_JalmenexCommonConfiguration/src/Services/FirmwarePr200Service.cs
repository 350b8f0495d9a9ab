using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.TreeNodes;

namespace Jalmenex.CommonConfiguration.Services {
    /// <summary>
    /// Сервис обновления прошивки для ПР200 из файла
    /// </summary>
    [Serializable]
    public class FirmwarePr200Service : FirmwareLocalUpdateService {
    }
}
