using System.ComponentModel;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.ConfigurationSettings;

namespace Jalmenex.CommonConfiguration.TreeNodes {
    /// <summary>
    /// Часть класса описывающая реализацию события OnPropertyChanged
    /// </summary>
    public abstract partial class Node {
        /// <summary>
        /// Событие изменения свойства
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Настройки конфигуратора
        /// </summary>
        [XmlIgnore]
        internal NodeConfigurationSettings ConfigurationSettings { get; set; }

        /// <summary>
        /// Вызов события
        /// </summary>
        /// <param name="propertyName">Наименование связанного свойства</param>
        protected virtual void OnPropertyChanged(string propertyName) {
            // The handler is read once. With no subscribers nothing happens, and a subscriber
            // removed between the check and the call does not cause a null call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
