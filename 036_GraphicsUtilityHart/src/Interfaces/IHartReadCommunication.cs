using Communication.HartLite;
using GraphicsUtility.Hart.Models.Enums;

namespace GraphicsUtility.Hart.Interfaces;

/// <summary>
/// Represents interface for HART read command.
/// </summary>
public interface IHartReadCommunication
{
    #region Methods

    /// <summary>
    /// Writes data to HART device and updates shared buffer.
    /// </summary>
    /// <param name="master">HART master instance.</param>
    /// <param name="shortAddress">Short address.</param>
    /// <param name="longAddress">Long address.</param>
    /// <param name="readParameter">Parameter to read.</param>
    /// <param name="sharedBuffer">Shared buffer of communication.</param>
    /// <returns>Read data.</returns>
    Task<byte[]> ReadData(HartCommunicationLite master, ShortAddress shortAddress, LongAddress longAddress, HartParameter readParameter, ISharedBuffer sharedBuffer);

    #endregion Methods
}
