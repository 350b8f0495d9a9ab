using Jalmenex.CommonConfiguration.Interfaces;

namespace Jalmenex.CommonConfiguration.ConfigurationSettings {
    /// <summary>
    /// Дополнительные настройки конфигурирования в хранимой <see cref="Jalmenex.CommonConfiguration.TreeNodes.Node"/>
    /// </summary>
    internal class NodeConfigurationSettings {
        /// <inheritdoc />
        public NodeConfigurationSettings(IDefaultValueManager defaultValueManager) {
            // The manager is stored as given, and null is accepted. Parameter tolerates a null
            // manager through null checks.
            DefaultValueManager = defaultValueManager;
        }

        /// <summary>
        /// Специализированный класс качестве члена которого присутствуют Изменяемые в зависимости от типа конфигуратора методы
        /// </summary>
        internal IDefaultValueManager DefaultValueManager { get; }
    }
}
