/*
 * JALMENEX device: an integer address, 0 by default, plus an address length choice of Bits8 or Bits11.
 */
using GraphicsUtility.Messages.ParameterMessage.Common;

namespace GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;

public class JalmenexDeviceDto : DeviceDto
{
    public int Address { get; set; } = 0;
    public AddressLengthTypeDto AddressLengthType { get; set; }
}

public enum AddressLengthTypeDto
{
    Bits8,
    Bits11
}
