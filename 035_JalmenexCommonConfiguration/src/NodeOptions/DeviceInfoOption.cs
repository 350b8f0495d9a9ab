using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Опция добавления на каталог всех параметров информации об устройстве
    /// </summary>
    [Serializable]
    public class DeviceInfoOption : NodeOption {
        /// <inheritdoc />
        public override string ToString() {
            // The display text comes from resources, not from Name, so Name may stay unset.
            return Resources.DeviceInfoOptionName;
        }
    }
}
