/*
 * Common base for the protocol's exceptions that passes the message on to the application-wide
 * exception base.
 */
using GraphicsUtility.Models.Exceptions;

namespace GraphicsUtility.Hart.Exceptions;

public class HartExceptionBase : GraphicsUtilityExceptionBase
{
    public HartExceptionBase(string message) : base(message)
    {
    }
}
