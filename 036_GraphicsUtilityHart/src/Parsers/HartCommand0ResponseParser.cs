/*
 * Parses a command 0 reply into a Command0SharedBuffer and reports success as a bool instead of
 * throwing. The data needs at least 12 bytes: a header, two device type bytes, a preamble count,
 * the protocol, device and software revisions, one split byte, flags and three device id bytes.
 * The split byte keeps the hardware revision in its upper five bits and the signaling code in its
 * lower three; for example, 0x29 gives 5 and 1.
 */
using System;
using Communication.HartLite;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand0ResponseParser: IResponseParser
{
    public bool ParseResponse(CommandResult response, ISharedBuffer sharedReadBuffer)
    {
        try
        {
            // Only a first response byte of 0, together with a second byte of 0 or 0x40, is
            // accepted. Any other pair returns false with the buffer untouched.
            var responseCode1 = response.ResponseCode.FirstByte == 0;
            var responseCode2 = response.ResponseCode.SecondByte == 0 || response.ResponseCode.SecondByte == 0x40;

            if (responseCode1 == false || responseCode2 == false)
            {
                return false;
            }

            ((Command0SharedBuffer)sharedReadBuffer).Header = response.Data[0];
            ((Command0SharedBuffer)sharedReadBuffer).DeviceType = [ response.Data[1], response.Data[2] ];
            ((Command0SharedBuffer)sharedReadBuffer).PreamblesCount = response.Data[3];
            ((Command0SharedBuffer)sharedReadBuffer).ProtocolRevision = response.Data[4];
            ((Command0SharedBuffer)sharedReadBuffer).DeviceRevision = response.Data[5];
            ((Command0SharedBuffer)sharedReadBuffer).SoftwareRevision = response.Data[6];
            ((Command0SharedBuffer)sharedReadBuffer).HardwareRevision = (byte)((response.Data[7] & 248) >> 3);
            ((Command0SharedBuffer)sharedReadBuffer).PhysicalSignalingCode = (byte)(response.Data[7] & 7);
            ((Command0SharedBuffer)sharedReadBuffer).Flags = response.Data[8];
            ((Command0SharedBuffer)sharedReadBuffer).DeviceId = [ response.Data[9], response.Data[10], response.Data[11] ];
            ((Command0SharedBuffer)sharedReadBuffer).IsValid = true;
        }
        catch (Exception)
        {
            // A short reply or a buffer of another type ends here. Fields written before the
            // failure keep their new values, while IsValid keeps its previous one.
            return false;
        }

        return true;
    }
}
