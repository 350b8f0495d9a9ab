/*
 * Reads command 2 at the long address, extracts the requested value and then turns it from a float
 * into a one-byte fixed-current code.
 */
using Communication.HartLite;
using GraphicsUtility.Hart.Converters;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Communications;

/// <summary>
/// Represents HART command 2 communication.
/// </summary>
[DataContract]
public class HartCommand2Communication : HartReadCommunicationBase
{
    #region Constants

    private const byte Command = 2;

    #endregion Constants

    public async override Task<byte[]> ReadData(HartCommunicationLite master, ShortAddress shortAddress, LongAddress longAddress, HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        await ReadHartData(master, longAddress, Command);
        var aux = ParseResponse(readParameter, sharedBuffer);

        // aux comes from FormatValue, so its bytes are already reversed. A single-byte result
        // makes the float read throw because it needs four bytes.
        return new FixedCurrentValueConverter().Convert(aux);
    }
}
