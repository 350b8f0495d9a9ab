/*
 * Returns the command 1 primary variable value as a raw four-byte array, or its unit as a byte.
 * The value still needs a converter. Any other parameter throws ArgumentOutOfRangeException.
 */
using System;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand1ValuesGetter: IHartReadCommandValuesGetter
{
    public object GetValue(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        return readParameter switch
               {
                   HartParameter.PrimaryVariableValue => ((Command1SharedBuffer)sharedBuffer).PrimaryVariableValue,
                   HartParameter.UnitOfMeasurement => ((Command1SharedBuffer)sharedBuffer).PrimaryVariableUnit,

                   _ => throw new ArgumentOutOfRangeException(nameof(readParameter), "Unsupported parameter")
               };
    }
}
