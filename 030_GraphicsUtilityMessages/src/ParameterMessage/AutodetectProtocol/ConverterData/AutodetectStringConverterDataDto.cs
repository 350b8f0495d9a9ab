/*
 * Autodetect string converter holding a set of integer locales; the HashSet drops duplicates.
 */
using System.Collections.Generic;

namespace GraphicsUtility.Messages.ParameterMessage.AutodetectProtocol.ConverterData;

public class AutodetectStringConverterDataDto : AutodetectConverterDataBaseDto
{
    public HashSet<int> Locales {get; set;} = [];
}
