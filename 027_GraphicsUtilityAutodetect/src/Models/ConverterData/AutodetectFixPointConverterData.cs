/*
 * Adds PointPosition. The fixed-point converter attaches it to the whole number it reads and uses
 * 0 when this data is absent.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace GraphicsUtility.Autodetect.Models.ConverterData;

public class AutodetectFixPointConverterData : AutodetectConverterDataBase
{
    public AutodetectFixPointConverterData(string valType,
                                           int dataLength)
    : base(valType, dataLength)
    {
        
    }

    public int PointPosition { get; [UsedImplicitly]init; }
}
