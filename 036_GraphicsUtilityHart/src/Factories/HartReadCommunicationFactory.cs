/*
 * Maps a HartReadCommand value to a new communication object for command 0, 1, 2 or 15, and throws
 * ArgumentOutOfRangeException for any other value. SharedBufferSelector and the values getter
 * factory both switch on these concrete types, so a new command needs a case in all three.
 */
using System;
using GraphicsUtility.Hart.Communications;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models;

namespace GraphicsUtility.Hart.Factories;

public static class HartReadCommunicationFactory
{
    public static IHartReadCommunication GetInstance(HartReadCommand command)
    {
        return command switch
               {
                   HartReadCommand.Command0  => new HartCommand0Communication(),
                   HartReadCommand.Command1  => new HartCommand1Communication(),
                   HartReadCommand.Command2  => new HartCommand2Communication(),
                   HartReadCommand.Command15 => new HartCommand15Communication(),

                   _ => throw new ArgumentOutOfRangeException(nameof(command), "Unsupported command")
               };
    }
}
