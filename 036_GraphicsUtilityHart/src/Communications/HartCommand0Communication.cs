/*
 * Handles command 0. It sends the command to the device's short address, waits for the reply or
 * the timeout, then parses the reply into the shared buffer and returns the requested parameter's
 * bytes.
 */
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using System.Runtime.Serialization;

namespace GraphicsUtility.Hart.Communications;

/// <summary>
/// Represents HART command 0 command communication.
/// </summary>
[DataContract]
public class HartCommand0Communication : HartReadCommunicationBase
{
    #region Methods

    public async override Task<byte[]> ReadData(HartCommunicationLite master, ShortAddress shortAddress, LongAddress longAddress, HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        // Unlike the other read commands, this one uses the short address. The long address is
        // ignored.
        await Connect(master, shortAddress);
        return ParseResponse(readParameter, sharedBuffer);
    }

    #endregion Methods
}
