/*
 * Defines the Modbus error hierarchy on the shared application base exception, with each type
 * building its message from the failing input: raw bytes, a parameter name, or JSON source.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Exceptions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Modbus.Models;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Modbus.Exceptions;

public class ModbusExceptionBase(string message) : GraphicsUtilityExceptionBase(message);

/// <summary>
/// The bytes are joined as decimal numbers with commas, so bytes 0x41 and 0x20 appear as "65,32".
/// </summary>
public class InvalidModbusFloatValue(byte[] rawValue) : ModbusExceptionBase(
    $"Error while converting {string.Join(',', rawValue)} to modbus float");

public class IncorrectModbusParameterTypeException(ParameterModel parameterModel) : ModbusExceptionBase(
    $"Error while casting {parameterModel.Name} to modbus parameter");

public class IncorrectModbusConverterData(ParameterModel parameterModel) : ModbusExceptionBase(
    $"Error readin coverter data fro {parameterModel.Name}");

/// <summary>
/// When typeDto is null, the interpolation inserts an empty string at that spot.
/// </summary>
public class ModbusConverterDataParseException(JToken source, ElementTypeDto? typeDto) : ModbusExceptionBase(
    $"Error while parsing {typeDto} converter data from {source}");

public class ModbusParameterParseException(JObject paramMessageJObj) : ModbusExceptionBase(
    $"Error while parsing modbus param from {paramMessageJObj}");

public class ModbusDeviceParseException(JObject deviceMessageJObj) : ModbusExceptionBase(
    $"Error while parsing modbus device from {deviceMessageJObj}");

/// <summary>
/// The enum value is printed by its member name, for example ReadCoil.
/// </summary>
public class ModbusReaderNotFoundException(ParameterModel parameterModel, ModbusReadCommand modbusReadCommand) :
    ModbusExceptionBase($"Modbus reader for {parameterModel.Name}-{modbusReadCommand} not found");
