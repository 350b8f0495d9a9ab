/*
 * Adds a map from device error codes to their texts. The float converter looks up the last byte
 * here and writes "Error N" for any code missing from the map.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace GraphicsUtility.Autodetect.Models.ConverterData;

public class AutodetectDecimalWithErrorCodeConverterData : AutodetectConverterDataBase
{

    public AutodetectDecimalWithErrorCodeConverterData(string valType,
                                                       int dataLength)
    : base(valType, dataLength)
    {
    }

    public Dictionary<int, string> ErrorCodeStringCollection { get; [UsedImplicitly] init; } = new Dictionary<int, string>();
}
