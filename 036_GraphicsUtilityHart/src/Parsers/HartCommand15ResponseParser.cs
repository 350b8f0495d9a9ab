/*
 * Parses a command 15 reply into a Command15SharedBuffer and returns false instead of throwing.
 * The data needs at least 15 bytes. The alarm selection code, transfer function code and unit come
 * first as single bytes. The upper range, lower range and damping values follow as raw four-byte
 * groups at indexes 3–6, 7–10 and 11–14.
 */
using System;
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand15ResponseParser: IResponseParser
{
    public bool ParseResponse(CommandResult response, ISharedBuffer sharedReadBuffer)
    {
        try
        {
            // The response code rule is the same as in the other parsers: first byte 0, second
            // byte 0 or 0x40.
            var responseCode1 = response.ResponseCode.FirstByte == 0;
            var responseCode2 = response.ResponseCode.SecondByte == 0 || response.ResponseCode.SecondByte == 0x40;

            if (responseCode1 == false || responseCode2 == false)
            {
                return false;
            }

            ((Command15SharedBuffer)sharedReadBuffer).AlarmSelectionCode = response.Data[0];
            ((Command15SharedBuffer)sharedReadBuffer).TransferFunctionCode = response.Data[1];
            ((Command15SharedBuffer)sharedReadBuffer).PrimaryVariableUnit = response.Data[2];
            ((Command15SharedBuffer)sharedReadBuffer).PrimaryVariableUpperRangeValue = [ response.Data[3], response.Data[4], response.Data[5], response.Data[6] ];
            ((Command15SharedBuffer)sharedReadBuffer).PrimaryVariableLowerRangeValue = [ response.Data[7], response.Data[8], response.Data[9], response.Data[10] ];
            ((Command15SharedBuffer)sharedReadBuffer).PrimaryVariableDampingValue = [ response.Data[11], response.Data[12], response.Data[13], response.Data[14] ];
            ((Command15SharedBuffer)sharedReadBuffer).IsValid = true;
        }
        catch (Exception)
        {
            // Reached when the data is shorter than 15 bytes or the buffer is not a
            // Command15SharedBuffer. IsValid then keeps its previous value.
            return false;
        }

        return true;
    }
}
