/*
 * HART parameter: which value to read and which read command fetches it, plus the short and long
 * address types used by HartDeviceDto. When unset, both enum properties fall to their first
 * members, DeviceId and Command0.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;

namespace GraphicsUtility.Messages.ParameterMessage.HartProtocol;

public class HartParameterDto : ParameterDto
{
    public HartParameterMessageDto ReadParameterMessageDto { get; set; }
    public HartReadCommandDto HartReadCommand { get; set; }
}

public class ShortAddressDto
{
    public byte PollingAddress { get; set; }
}

public class LongAddressDto
{
    public byte CurrentAddressIndex { get; set; }
    public byte ManufacturerIdentificationCode { get; set; }
    public byte ManufacturerDeviceTypeCode { get; set; }
    /// <summary>
    /// Starts as an empty array; no length is enforced here.
    /// </summary>
    public byte[] DeviceIdentificationNumber { get; set; } = [];
}

public enum HartParameterMessageDto
{
    DeviceId,
    DeviceType,
    PrimaryVariableValue,
    UnitOfMeasurement,
    UpperRangeValue,
    LowerRangeValue,
    DampingValue,
    AlarmLoopCurrent,
    TransferFunctionCode,
    PrimaryVariableZero
}
