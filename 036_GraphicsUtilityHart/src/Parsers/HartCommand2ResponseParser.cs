/*
 * Parses a command 2 reply into a Command2SharedBuffer. Data bytes 0–3 are stored as
 * FixedCurrentValue and bytes 4–7 as the percent of range, both kept raw, so the reply needs at
 * least eight data bytes.
 */
using System;
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand2ResponseParser: IResponseParser
{
    public bool ParseResponse(CommandResult response, ISharedBuffer sharedReadBuffer)
    {
        try
        {
            // The response code check matches the other parsers. A rejected code, a short reply or
            // a wrong buffer type all give false and leave IsValid as it was.
            var responseCode1 = response.ResponseCode.FirstByte == 0;
            var responseCode2 = response.ResponseCode.SecondByte == 0 || response.ResponseCode.SecondByte == 0x40;

            if (responseCode1 == false || responseCode2 == false)
            {
                return false;
            }

            ((Command2SharedBuffer)sharedReadBuffer).FixedCurrentValue = [ response.Data[0], response.Data[1], response.Data[2], response.Data[3] ];
            ((Command2SharedBuffer)sharedReadBuffer).PercentOfRange = [ response.Data[4], response.Data[5], response.Data[6], response.Data[7] ];
            ((Command2SharedBuffer)sharedReadBuffer).IsValid = true;
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
