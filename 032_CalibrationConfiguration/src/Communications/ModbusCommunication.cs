/*
 * Holds the Modbus addressing for a setting: start register, length, byte order, word order, and
 * which read and write function to use. It is written as XML attributes and as a data contract
 * named mdCom with short member names. Clone copies every value into a new instance, which gets
 * its own Id from the base.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Calibration.Configuration.Communications
{
    [Serializable]
    [DataContract(Name = "mdCom", Namespace = "config")]
    public class ModbusCommunication : NodeCommunication
    {
        [XmlAttribute]
        [DataMember(Name = "reg")]
        public ushort Registry { get; set; }

        [XmlAttribute]
        [DataMember(Name = "ln")]
        public uint Length { get; set; } = 0x0001;

        /// <summary>
        /// Упорядоченность байтов внутри слова (little endian)
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "le", EmitDefaultValue = false)]
        public bool IsLittleEndian { get; set; }

        /// <summary>
        /// Word order defaults to little-endian while byte order defaults to big-endian.
        /// DataContractSerializer does not run initializers when reading, so a false value omitted
        /// by EmitDefaultValue reads back as false rather than this default true.
        /// </summary>
        [XmlAttribute]
        [DataMember(Name = "lew", EmitDefaultValue = false)]
        public bool IsLittleEndianWords { get; set; } = true;

        /// <summary>
        /// Nullable, so a command can be absent; new objects start with ReadHoldingRegisters and
        /// WriteMultipleRegisters.
        /// </summary>
        [DataMember(Name = "rcmd")]
        public ModbusReadCommand? ModbusReadCommand { get; set; } = Communications.ModbusReadCommand.ReadHoldingRegisters;

        [DataMember(Name = "wcmd")]
        public ModbusWriteCommand? ModbusWriteCommand { get; set; } = Communications.ModbusWriteCommand.WriteMultipleRegisters;

        public override object Clone()
        {
            return new ModbusCommunication
            {
                Registry = Registry,
                Length = Length,
                ModbusReadCommand = ModbusReadCommand,
                ModbusWriteCommand = ModbusWriteCommand,
                IsLittleEndian = IsLittleEndian,
                IsLittleEndianWords = IsLittleEndianWords
            };
        }
    }

    /// <summary>
    /// The last three members are aliases sharing values with the first ones: ReadMultipleHoldings
    /// equals ReadHoldingRegisters (2), so comparing or serializing cannot tell the two names
    /// apart.
    /// </summary>
    public enum ModbusReadCommand
    {
        ReadCoil,
        ReadDiscreteInputs,
        ReadHoldingRegisters,
        ReadInputRegisters,
        ReadMultipleHoldings = ReadHoldingRegisters,
        ReadCoilStatus = ReadCoil,
        ReadInputStatus = ReadDiscreteInputs
    }

    /// <summary>
    /// The last five members alias the first four: ForceSingleCoil is 0 like WriteSingleCoil, and
    /// both WriteMultipleHoldings and PreSetHoldingRegisters equal WriteMultipleRegisters (3).
    /// </summary>
    public enum ModbusWriteCommand
    {
        WriteSingleCoil,
        WriteSingleRegister,
        WriteMultipleCoils,
        WriteMultipleRegisters,
        WriteMultipleHoldings = WriteMultipleRegisters,
        ForceSingleCoil = WriteSingleCoil,
        PreSetSingleRegister = WriteSingleRegister,
        ForceCoil = WriteMultipleCoils,
        PreSetHoldingRegisters = WriteMultipleRegisters
    }
}
