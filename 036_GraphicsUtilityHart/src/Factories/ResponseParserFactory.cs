/*
 * Picks the response parser that matches the runtime type of a read communication, so each
 * command's reply is decoded by the parser written for that command. There is one parser per
 * supported command class, and a new parser is created on every call.
 */
using GraphicsUtility.Hart.Communications;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Parsers;

namespace GraphicsUtility.Hart.Factories;

/// <summary>
/// Represents factory for command response parsers.
/// </summary>
public static class ResponseParserFactory
{
    /// <summary>
    /// Outputs instance of command response parser corresponging to communication.
    /// </summary>
    /// <param name="communication">HART command.</param>
    /// <returns>HART command parser.</returns>
    public static IResponseParser GetInstance(IHartReadCommunication communication)
    {
        switch (communication)
        {
            case HartCommand0Communication:
                return new HartCommand0ResponseParser();
            case HartCommand1Communication:
                return new HartCommand1ResponseParser();
            case HartCommand2Communication:
                return new HartCommand2ResponseParser();
            case HartCommand15Communication:
                return new HartCommand15ResponseParser();
            // Any other communication type falls through to here and throws. A null argument also
            // lands here, because type patterns never match null.
            default:
                throw new ArgumentOutOfRangeException(nameof(communication), "Unsupported communication");
        }
    }
}
