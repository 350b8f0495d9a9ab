/*
 * Serves only AlarmLoopCurrent from the command 2 cache, returning the raw four bytes stored as
 * FixedCurrentValue. Every other parameter, percent of range included, throws
 * ArgumentOutOfRangeException.
 */
using System;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand2ValuesGetter: IHartReadCommandValuesGetter
{
    public object GetValue(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        return readParameter switch
               {
                   HartParameter.AlarmLoopCurrent => ((Command2SharedBuffer)sharedBuffer).FixedCurrentValue,

                   _ => throw new ArgumentOutOfRangeException(nameof(readParameter), "Unsupported parameter")
               };
    }
}
