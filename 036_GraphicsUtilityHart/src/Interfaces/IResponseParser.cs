using Communication.HartLite;

namespace GraphicsUtility.Hart.Interfaces;

/// <summary>
/// Represents interface for command response parsers.
/// </summary>
public interface IResponseParser
{
    /// <summary>
    /// Fills command read buffer with data.
    /// </summary>
    /// <param name="response">HART command response.</param>
    /// <param name="sharedReadBuffer">Shared read buffer instance.</param>
    /// <returns><see langword="true"/> if data fills successfully, otherwise <see langword="false"/>.</returns>
    bool ParseResponse(CommandResult response, ISharedBuffer sharedReadBuffer);
}
