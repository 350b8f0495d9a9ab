/*
 * Sends command 15 to the device's long address and waits for the reply or the timeout. It then
 * parses the reply into the shared buffer and returns the requested parameter's bytes.
 */
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Communications;

/// <summary>
/// Represents HART command 15 communication.
/// </summary>
[DataContract]
public class HartCommand15Communication : HartReadCommunicationBase
{
    #region Constants

    private const byte Command = 15;

    #endregion Constants

    public async override Task<byte[]> ReadData(HartCommunicationLite master, ShortAddress shortAddress, LongAddress longAddress, HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        // The shortAddress argument is not used here. If no reply arrives in time, ParseResponse
        // throws TimeoutException.
        await ReadHartData(master, longAddress, Command);
        return ParseResponse(readParameter, sharedBuffer);
    }
}
