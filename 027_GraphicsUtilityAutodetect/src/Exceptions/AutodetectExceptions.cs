/*
 * Errors of the Autodetect protocol, on the application's base exception; each message names the
 * failing input: raw bytes, a parameter, or the JSON it was read from.
 */
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Models.Exceptions;
using GraphicsUtility.Models.Parameters;
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Autodetect.Exceptions;

public class AutodetectExceptionBase(string message) : GraphicsUtilityExceptionBase(message);

public class InvalidAutodetectFloatValue(byte[] rawValue) : AutodetectExceptionBase(
    $"Error while converting {string.Join(',', rawValue)} to autodetect float");

public class IncorrectAutodetectConverterDataException(AutodetectParameterModel parameterModel) : AutodetectExceptionBase(
    $"Error reading converter data for {parameterModel.Name}");

public class AutodetectConverterDataParseException(JToken source, ElementTypeDto? typeDto) : AutodetectExceptionBase(
    $"Error while parsing {typeDto} converter data from {source}");

public class AutodetectConverterNotFoundException(ParameterModel parameterModel) : AutodetectExceptionBase(
    $"Autodetect converter for {parameterModel.Name}-{parameterModel.ElementType} not found");
