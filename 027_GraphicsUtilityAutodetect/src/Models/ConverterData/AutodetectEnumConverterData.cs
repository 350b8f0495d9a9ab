/*
 * Adds the lowest and highest allowed values and a list of strings, all fixed by the constructor.
 * The list is stored as given rather than copied, so later changes by the caller show through.
 */
namespace GraphicsUtility.Autodetect.Models.ConverterData;

public class AutodetectEnumConverterData : AutodetectConverterDataBase
{
    public AutodetectEnumConverterData(long min,
                                       long max,
                                       List<string> strings,
                                       string valType,
                                       int dataLength)
    : base(valType, dataLength)
    {
        MinValue = min;
        MaxValue = max;
        Strings = strings;
    }

    public long MinValue { get; }
    public long MaxValue { get; }
    public List<string> Strings { get; }
}
