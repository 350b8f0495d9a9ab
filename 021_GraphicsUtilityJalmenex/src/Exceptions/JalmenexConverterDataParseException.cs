/*
 * Raised when converter settings cannot be read from a JSON token; the message includes that
 * token.
 */
using Newtonsoft.Json.Linq;

namespace GraphicsUtility.Jalmenex.Exceptions;

public class JalmenexConverterDataParseException(JToken parameterJObject)
    : JalmenexExceptionBase($"Error while parsing converter data frpm {parameterJObject}");
