/*
 * Shared base for app exceptions; only subclasses can construct it.
 */
namespace GraphicsUtility.App.Exceptions;

public class AppExceptionBase : Exception
{
    protected AppExceptionBase(string text) : base(text)
    {
    }
}
