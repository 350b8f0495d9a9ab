/*
 * The file is not an archive written by the program: it is empty or its first line is not a
 * header of separated field names.
 */
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.ArchiveProtocol.Exceptions;

public class InvalidArchiveDeviceException(string message) : GraphicsUtilityExceptionBase(message);
