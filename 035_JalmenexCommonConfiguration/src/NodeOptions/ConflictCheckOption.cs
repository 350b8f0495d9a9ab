using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Опция предоставляет доступ сущности конфигурирования для проверки конфликта 
    /// </summary>
    [Serializable]
    public class ConflictCheckOption : NodeOption {
        /// <inheritdoc />
        public override string ToString() {
            // The display text comes from resources, not from Name, so Name may stay unset.
            return Resources.ConflictCheckOptionName;
        }
    }
}
