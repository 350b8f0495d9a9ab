/*
 * Parses a command 1 reply into a Command1SharedBuffer: data byte 0 is the unit and bytes 1–4 are
 * the raw primary variable value. It returns false without throwing on a rejected response code,
 * on fewer than five data bytes or on a buffer of another type, leaving IsValid unchanged.
 */
using System;
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand1ResponseParser: IResponseParser
{
    public bool ParseResponse(CommandResult response, ISharedBuffer sharedReadBuffer)
    {
        try
        {
            var responseCode1 = response.ResponseCode.FirstByte == 0;
            var responseCode2 = response.ResponseCode.SecondByte == 0 || response.ResponseCode.SecondByte == 0x40;

            if (responseCode1 == false || responseCode2 == false)
            {
                return false;
            }

            ((Command1SharedBuffer)sharedReadBuffer).PrimaryVariableUnit = response.Data[0];
            ((Command1SharedBuffer)sharedReadBuffer).PrimaryVariableValue = [ response.Data[1], response.Data[2], response.Data[3], response.Data[4] ];
            ((Command1SharedBuffer)sharedReadBuffer).IsValid = true;
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }
}
