using System;
using System.Xml.Serialization;
using Jalmenex.CommonConfiguration.Extensions;

namespace Jalmenex.CommonConfiguration.Communications {
    /// <summary>
    /// Связь по modbus-tcp, при конфигурировании через JalmenexLogic
    /// </summary>
    [Serializable]
    public class ModbusCommunication : NodeCommunication {
        #region Publics
        /// <summary>
        /// Опреация используемая для чтения
        /// </summary>
        [LocalizedDisplayName("ModbusReadFunction")]
        public ModbusReadCommand? ModbusReadCommand { get; set; } = Communications.ModbusReadCommand.ReadHoldingRegisters;

        /// <summary>
        /// Опреация используемая для записи
        /// </summary>
        [LocalizedDisplayName("ModbusWriteFunction")]
        public ModbusWriteCommand? ModbusWriteCommand { get; set; } = Communications.ModbusWriteCommand.WriteMultipleRegisters;

        /// <summary>
        /// Значение адреса регистра
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("RegisterValue")]
        public ushort Registry { get; set; }

        /// <summary>
        /// Длина для операции чтения\записи. Только для ReadHoldingRegisters или WriteMultipleRegisters, для других операций игнорируется
        /// </summary>
        [XmlAttribute]
        [LocalizedDisplayName("RegistersLength")]
        public uint Length { get; set; } = 1;

        /// <summary>
        /// Модификатор порядка отображения байт при чтении\записи регистров ПЛК собственного производства(значения только 2, 4 или 8), у прочих устройств клиент должен обеспечить соблюдение их правил. если true, то 'Hi'...'Low' иначе(по умолчанию) 'Low'...'Hi'
        /// </summary>
        /// <remarks>У ПЛК собственного производства расчет ошибки, последовательности передачи байт относятся к записи/чтению в формат с плавающей запятой типа IEEE</remarks>
        [LocalizedDisplayName("IsLittleEndian")]
        [XmlAttribute]
        public bool IsLittleEndian { get; set; }

        /// <summary>
        /// Специфично для ПЛК собственного производства. Если true, то и значение типа UInt32 в записи\чтении следует обрабатывать как двухсловное, остальное как записи
        /// </summary>
        [LocalizedDisplayName("IsLittleEndianWords")]
        [XmlAttribute]
        public bool IsLittleEndianWords { get; set; } = true;
        #endregion
        #region Public functions
        /// <summary>
        /// Клонирование объекта
        /// </summary>
        /// <returns>Новый объект с совпадающими полями и свойствами</returns>
        public override object Clone() {
            // The clone gets a new Id, so two communications never share one after copying. Every
            // other setting is copied.
            return new ModbusCommunication {
                Id = Guid.NewGuid(),
                Registry = Registry,
                Length = Length,
                ModbusReadCommand = ModbusReadCommand,
                ModbusWriteCommand = ModbusWriteCommand,
                IsLittleEndian = IsLittleEndian,
                IsLittleEndianWords = IsLittleEndianWords
            };
        }

        /// <summary>
        /// Получение HashCode объекта
        /// </summary>
        /// <returns>Объект</returns>
        public override int GetIdentityHashCode() {
            // ModbusReadCommand must be set, or Value throws. The write command, the byte-order
            // flags and Id do not count. For example, register 100 with length 1 and
            // ReadHoldingRegisters (2) gives 17 + 2300 + 23 + 46 = 2386.
            return 17 + 23 * Registry.GetHashCode() + 23 * ((int)Length).GetHashCode() + 23 * ((int)ModbusReadCommand.Value).GetHashCode();
        }
        #endregion
    }
}
