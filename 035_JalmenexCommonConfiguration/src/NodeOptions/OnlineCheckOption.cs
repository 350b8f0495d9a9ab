using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Опция предоставляет доступ сущности конфигурирования к проверке наличия связи с настраиваемым устройством 
    /// </summary>
    [Serializable]
    public class OnlineCheckOption : NodeOption {
        /// <inheritdoc />
        public override string ToString() {
            // The display text comes from resources, not from Name, which may stay unset for
            // display.
            return Resources.OnlineCheckOptionName;
        }
    }
}
