using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.ValueValidators;

namespace Jalmenex.CommonConfiguration.ConfigurationSettings
{
    /// <summary>
    /// Представление дополнительных настроек доступных в конфигураторе параметров при их конфигурировании
    /// </summary>
    public class JalmenexConfigSettings {
        
    }
}
