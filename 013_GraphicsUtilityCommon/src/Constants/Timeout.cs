/*
 * Shared device-communication timeouts in milliseconds; DeviceWaitingTimeout turns JalmenexReadTimeout
 * into a five-second TimeSpan.
 */
namespace GraphicsUtility.Common.Constants;

public static class Timeout
{
    public const int JalmenexReadTimeout = 5000;
    public const int ModbusMasterTransportReadTimeout = 5000;
    public const int SerialReadTimeout = 5000;

    public static readonly TimeSpan DeviceWaitingTimeout = TimeSpan.FromMilliseconds(JalmenexReadTimeout);
}
