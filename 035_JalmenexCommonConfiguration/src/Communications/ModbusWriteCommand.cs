namespace Jalmenex.CommonConfiguration.Communications
{
    /// <summary>
    /// Операция modbus для записи
    /// </summary>
    public enum ModbusWriteCommand {
        /// <summary>
        /// WriteSingleCoil is 0. The default in ModbusCommunication is WriteMultipleRegisters,
        /// which is 3.
        /// </summary>
        WriteSingleCoil,
        /// <summary>
        /// Для записи значения в регистр хранения
        /// </summary>
        WriteSingleRegister,
        /// <summary>
        /// Для записи нескольких значений в дискретные выходы(coils)
        /// </summary>
        WriteMultipleCoils,
        /// <summary>
        /// Для записи нескольких значений в регистры хранения
        /// </summary>
        WriteMultipleRegisters,
        /// <summary>
        /// Другие имена тех же значений (запись регистров хранения)
        /// </summary>
        WriteSingleHoldingRegister = WriteSingleRegister,
        WriteMultipleHoldingRegisters = WriteMultipleRegisters
    }
}
