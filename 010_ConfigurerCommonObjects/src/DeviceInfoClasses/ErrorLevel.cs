/*
 * Severity levels, where the extra names are aliases of Critical and Waring.
 */
namespace Configurer.CommonObjects.DeviceInfoClasses
{
    public enum ErrorLevel
    {
        Critical,
        AuthenticationRequired,
        Waring,
        Error,
        Warning = Waring,
        CRITICAL = Critical,
        Fatal = Critical,
        FatalError = Critical
    }
}
