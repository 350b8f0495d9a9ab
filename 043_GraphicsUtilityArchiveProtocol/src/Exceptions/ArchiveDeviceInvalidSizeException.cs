/*
 * The archive holds too few valid records to build a chart.
 */
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class ArchiveDeviceInvalidSizeException(string message) : GraphicsUtilityExceptionBase(message);
