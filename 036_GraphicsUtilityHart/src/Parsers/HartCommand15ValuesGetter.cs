/*
 * Maps a requested parameter to the matching value cached by command 15. The transfer function
 * code and unit are returned as single bytes, and the range and damping values as raw four-byte
 * arrays. UnitOfMeasurement is also served by the command 1 getter, so the unit byte returned
 * depends on the parameter's read command. Other parameters throw ArgumentOutOfRangeException.
 */
using System;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand15ValuesGetter: IHartReadCommandValuesGetter
{
    public object GetValue(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        return readParameter switch
               {
                   HartParameter.TransferFunctionCode => ((Command15SharedBuffer)sharedBuffer).TransferFunctionCode,
                   HartParameter.UnitOfMeasurement => ((Command15SharedBuffer)sharedBuffer).PrimaryVariableUnit,
                   HartParameter.UpperRangeValue => ((Command15SharedBuffer)sharedBuffer).PrimaryVariableUpperRangeValue,
                   HartParameter.LowerRangeValue => ((Command15SharedBuffer)sharedBuffer).PrimaryVariableLowerRangeValue,
                   HartParameter.DampingValue => ((Command15SharedBuffer)sharedBuffer).PrimaryVariableDampingValue,
 
                   _ => throw new ArgumentOutOfRangeException(nameof(readParameter), "Unsupported parameter")
               };
    }
}
