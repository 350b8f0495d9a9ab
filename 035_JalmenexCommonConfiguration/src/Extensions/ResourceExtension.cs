using System;
using System.ComponentModel;
using System.Resources;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.Extensions {
    /// <summary>
    /// Аттрибут для локализации наименования свойства в property grid
    /// </summary>
    internal class LocalizedDisplayNameAttribute : DisplayNameAttribute {
        private readonly string _resourceName;

        /// <summary>
        /// Stores the resource key. The text is looked up each time DisplayName is read.
        /// </summary>
        public LocalizedDisplayNameAttribute(string resourceName) {
            _resourceName = resourceName;
        }

        /// <summary>
        /// A key missing from resources gives null, and a failed lookup gives an empty string.
        /// </summary>
        public override string DisplayName => ResourceExtension.GetResource(_resourceName);
    }

    /// <summary>
    /// Для локализации категорий свойств в property grid
    /// </summary>
    internal class LocalizedCategoryAttribute : CategoryAttribute {
        private readonly string _resourceName;

        public LocalizedCategoryAttribute(string resourceName)
        {
            _resourceName = resourceName;
        }

        /// <summary>
        /// Ignores the passed value and always resolves the key given to the constructor.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return ResourceExtension.GetResource(_resourceName);
        }
    }

    /// <summary>
    /// Расширение с методом для получения строкового ресурса
    /// </summary>
    internal static class ResourceExtension {
        /// <summary>
        /// Получить строковый ресурс для интерфейса конфигуратора
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string GetResource(string name) {
            // Creates a new ResourceManager on every call.
            try {
                var manager = new ResourceManager(typeof(Resources));
                return manager.GetString(name);
            }
            catch (Exception) {
                // Any lookup failure turns into an empty string, so the UI shows an empty label
                // rather than throwing.
                return string.Empty;
            }
        }
    }
}
