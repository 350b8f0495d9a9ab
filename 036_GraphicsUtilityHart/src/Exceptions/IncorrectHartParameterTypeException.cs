/*
 * Exception for a parameter of the wrong type. It is thrown without a message of its own.
 */
using GraphicsUtility.Hart.Converters;

namespace GraphicsUtility.Hart.Exceptions;

/// <summary>
/// Represents incorrect hart parameter type exception.
/// </summary>
public class IncorrectHartParameterTypeException : Exception
{
    public IncorrectHartParameterTypeException()
    {
    }
}
