using System;
using Jalmenex.CommonConfiguration.Properties;

namespace Jalmenex.CommonConfiguration.NodeOptions {
    /// <summary>
    /// Произвольное поле в котором не требуется хранить число, но нужно предоставить к нему доступ, к примеру, из состыкованного сервиса обновления прошивки
    /// </summary>
    [Serializable]
    public class ExternalIdOption : NodeOption {
        /// <summary>
        /// Id 
        /// </summary>
        public object Id { get; set; }

        /// <summary>
        /// Базовый ctor
        /// </summary>
        /// <param name="id">Переменный id</param>
        public ExternalIdOption(object id) {
            // Id may be any object, so it must be serializable as an object element for XML
            // saving.
            Id = id;
        }
        /// <inheritdoc />
        public ExternalIdOption() {
        }

        /// <inheritdoc />
        public override string ToString() {
            // Without an Id only the localized name is shown. Otherwise the Id is appended after a
            // dash.
            return Id == null ? Resources.ExternalIdOptionName : $"{Resources.ExternalIdOptionName} - {Id}";
        }
    }
}
