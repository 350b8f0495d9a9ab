using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Опция предоставляет сущности конфигурирования доступ к проверке доступности устройства для настройки(Только для каналов связанных с электронными средствами измерений(посредством опроса в режиме реального времени))
    /// </summary>
    [Serializable]
    public class TimeServiceOption : NodeOption {
        /// <inheritdoc />
        public override string ToString() {
            // The display text comes from resources and not from Name. The resource key is named
            // TimeServiceOptionCheck.
            return Resources.TimeServiceOptionCheck;
        }
    }
}
