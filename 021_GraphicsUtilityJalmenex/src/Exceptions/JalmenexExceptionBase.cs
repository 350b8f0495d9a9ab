/*
 * Root of the plug-in's exceptions, tying them to the host's exception hierarchy.
 */
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.Jalmenex.Exceptions;

public class JalmenexExceptionBase(string message) : GraphicsUtilityExceptionBase(message);
