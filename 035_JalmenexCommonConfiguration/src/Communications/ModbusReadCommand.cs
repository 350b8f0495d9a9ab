namespace Jalmenex.CommonConfiguration.Communications
{
    /// <summary>
    /// Операция modbus для чтения
    /// </summary>
    public enum ModbusReadCommand {
        /// <summary>
        /// read coils
        /// </summary>
        ReadCoil,
        /// <summary>
        /// Чтение ячеек статуса
        /// </summary>
        ReadDiscreteInputs,
        /// <summary>
        /// Чтение регистров хранения
        /// </summary>
        ReadHoldingRegisters,
        /// <summary>
        /// Чтение регистров ввода
        /// </summary>
        ReadInputRegisters,
        /// <summary>
        /// read coils (другое имя того же значения)
        /// </summary>
        ReadCoils = ReadCoil
    }
}
