/*
 * Autodetect enum converter: long minimum and maximum values plus a string list, empty by default.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

public class AutodetectEnumConverterDataDto : AutodetectConverterDataBaseDto
{
    public long MinValue { get; set; }
    public long MaxValue { get; set; }
    public List<string> Strings {get;set;} = [];
}
