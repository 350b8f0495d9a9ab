/*
 * Picks the per-command cache that matches the runtime type of a communication object. It returns
 * that same instance, so whatever the read writes lands in the device's SharedReadBuffer.
 * Communication types other than those for commands 0, 1, 2 and 15 throw
 * ArgumentOutOfRangeException.
 */
using System;
using GraphicsUtility.Hart.Communications;
using GraphicsUtility.Hart.Interfaces;

namespace GraphicsUtility.Hart.Models.SharedReadBufferMessage;

public static class SharedBufferSelector
{
    public static ISharedBuffer GetBuffer(IHartReadCommunication communication, SharedReadBuffer buffer)
    {
        return communication switch
               {
                   HartCommand0Communication => buffer.Command0Buffer,

                   HartCommand1Communication => buffer.Command1Buffer,

                   HartCommand2Communication => buffer.Command2Buffer,

                   HartCommand15Communication => buffer.Command15Buffer,


                   _ => throw new ArgumentOutOfRangeException(nameof(communication), "Unsupported communication")
               };
    }
}
