/*
 * Adds the set of device locale codes. The string converter keeps only their low four bits and
 * picks one of them to choose a code page.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace GraphicsUtility.Autodetect.Models.ConverterData;

public class AutodetectStringConverterData : AutodetectConverterDataBase
{
    public AutodetectStringConverterData(string valType,
                                         int dataLength)
    : base(valType, dataLength)
    {
    }

    public HashSet<int> Locales { get; [UsedImplicitly]init; } = new HashSet<int>();
}
