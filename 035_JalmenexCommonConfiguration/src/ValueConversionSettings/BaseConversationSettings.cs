using System;

namespace Jalmenex.CommonConfiguration.ValueConversionSettings {
    /// <summary>
    /// Базовый класс переопределенных пользователем настроек конвертации значения параметра
    /// </summary>
    [Serializable]
    public class BaseConversationSettings {
    }
}
