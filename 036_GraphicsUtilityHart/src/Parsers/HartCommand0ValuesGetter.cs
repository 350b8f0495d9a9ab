/*
 * Returns a raw value cached by command 0: DeviceId or DeviceType, as byte arrays. Any other
 * parameter is rejected with ArgumentOutOfRangeException. The buffer is read as stored, without
 * checking IsValid.
 */
using System;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models.Enums;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;

namespace GraphicsUtility.Hart.Parsers;

public class HartCommand0ValuesGetter: IHartReadCommandValuesGetter
{
    public object GetValue(HartParameter readParameter, ISharedBuffer sharedBuffer)
    {
        return readParameter switch
               {
                   HartParameter.DeviceId => ((Command0SharedBuffer)sharedBuffer).DeviceId,
                   HartParameter.DeviceType => ((Command0SharedBuffer)sharedBuffer).DeviceType,

                   _ => throw new ArgumentOutOfRangeException(nameof(readParameter), "Unsupported parameter")
               };
    }
}
