/*
 * Exception whose message names the view model that could not be obtained.
 */
namespace GraphicsUtility.App.Exceptions;

public class FailedToGetDataContextException : AppExceptionBase
{
    public FailedToGetDataContextException(string viewModelName) : base($"Failed to get {viewModelName}")
    {
    }
}
