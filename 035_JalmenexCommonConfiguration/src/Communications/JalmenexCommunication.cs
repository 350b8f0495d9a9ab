using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Communications.JalmenexDataType;
using Jalmenex.CommonConfiguration.Extensions;

namespace Jalmenex.CommonConfiguration.Communications {
    /// <summary>
    /// Базовый класс для связи через JalmenexProtocol
    /// </summary>
    [Serializable]
    public class JalmenexCommunication : NodeCommunication {
        /// <summary>
        /// Уникальный идентификатор регистра из конфигурации параметрирования устройства(зависит от конфигурации)
        /// </summary>
        [XmlAttribute]
        public string HashName { get; set; }

        /// <summary>
        /// Тип для преобразования в Jalmenex-схему взаимодействия в полях ввода\вывода 
        /// </summary>
        public JalmenexBase JalmenexDataType { get; set; }

        /// <summary>
        /// Используется для конфигурирования одним с запроса параметров. Канал в устройстве к которому обращается запрос, к примеру: если для клиента канал AO1-I1(0), то для запроса OC значение канала по-прежнему 0, а в ответ от прибора будет возвращен канал - 1
        /// </summary>
        [XmlAttribute]
        public int ChannelIndex { get; set; }

        /// <summary>
        /// Используется для конфигурирования одним с запроса параметров. Указывает на необходимость выполнения определенного для каждого объекта действия(Указанный индекс является номером срабатывания обработчика)
        /// </summary>
        [XmlAttribute]
        public bool IsIndexed { get; set; }

        /// <summary>
        /// Нужно указывать только при <see cref="IsIndexed"/> = true
        /// </summary>
        [XmlAttribute]
        public int Index { get; set; }

        /// <inheritdoc />
        public override object Clone() {
            // Id is not copied, so the clone gets a new Guid from the base initializer. The data
            // type is cloned, not shared.
            return new JalmenexCommunication {
                HashName = HashName,
                JalmenexDataType = (JalmenexBase) JalmenexDataType?.Clone(),
                IsIndexed = IsIndexed,
                Index = Index,
                ChannelIndex = ChannelIndex
            };
        }

        /// <inheritdoc />
        public override int GetIdentityHashCode() {
            // HashName and JalmenexDataType must be non-null. The data type counts only by its type
            // name, so Size and IsBcd do not change the hash, and neither does IsIndexed.
            return 17 + 23 * HashName.CalculateHash() + 23 * JalmenexDataType.ToString().CalculateHash() + 23 * ChannelIndex + 23 * Index;
        }
    }
}
