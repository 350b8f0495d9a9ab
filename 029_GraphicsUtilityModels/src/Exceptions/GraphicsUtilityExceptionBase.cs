/*
 * Base exception for the tool, built from a message text.
 */
namespace GraphicsUtility.Models.Exceptions;

public class GraphicsUtilityExceptionBase : Exception
{
    public GraphicsUtilityExceptionBase(string message) : base(message)
    {
    }
}
