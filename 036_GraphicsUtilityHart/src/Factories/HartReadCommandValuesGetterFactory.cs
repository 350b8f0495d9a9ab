/*
 * Returns a new values getter matching the runtime type of a communication object, so each
 * command's cache is read by the getter that knows its fields. The cases mirror
 * SharedBufferSelector. A communication type without a case here throws
 * ArgumentOutOfRangeException.
 */
using System;
using GraphicsUtility.Hart.Communications;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Parsers;

namespace GraphicsUtility.Hart.Factories;

public static class HartReadCommandValuesGetterFactory
{
    public static IHartReadCommandValuesGetter GetInstance(IHartReadCommunication communication)
    {
        return communication switch
               {
                   HartCommand0Communication => new HartCommand0ValuesGetter(),
                   HartCommand1Communication => new HartCommand1ValuesGetter(),
                   HartCommand2Communication => new HartCommand2ValuesGetter(),
                   HartCommand15Communication => new HartCommand15ValuesGetter(),

                   _ => throw new ArgumentOutOfRangeException(nameof(communication), "Unsupported communication")
               };
    }
}
