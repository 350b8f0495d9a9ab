/*
 * The header does not meet the field requirements: the number field or the parameter names are
 * missing.
 */
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class ArchiveDeviceInvalidFieldsException(string message) : GraphicsUtilityExceptionBase(message);
