/*
 * Holds what every converter reads: a value type name and DataLength, the byte count that
 * converters index into and pass to ToLong. Both are set only through the constructor.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace GraphicsUtility.Autodetect.Models.ConverterData
{
    public class AutodetectConverterDataBase
    {
        public AutodetectConverterDataBase(string valType,
                                           int dataLength)
        {
            ValueType = valType;
            DataLength = dataLength;
        }

        public string ValueType { get;  }
        public int DataLength { get; }
    }
}
