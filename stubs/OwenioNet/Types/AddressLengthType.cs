// Stand-in for OwenioNet.Types.AddressLengthType of the maker's OwenioNet library.
namespace OwenioNet.Types;

/// <summary>
/// Width of a device address on the bus: 8 bits (0..255) or 11 bits (0..2047). Short and Long are the
/// older names of the same two members.
/// </summary>
public enum AddressLengthType
{
    EightSymbolsAddress,
    ElevenSymbolsAddress,
    Short = EightSymbolsAddress,
    Long = ElevenSymbolsAddress,
}
