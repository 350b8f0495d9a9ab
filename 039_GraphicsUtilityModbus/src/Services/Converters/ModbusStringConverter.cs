/*
 * Decodes register bytes to text using the code page given by ModbusStringConverterData.Table. It
 * then strips control characters, so only printable text and line breaks reach the
 * StringParameterValue.
 */
using System.Text;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Modbus.Models.ConverterData;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

/// <summary>
/// Конвертер для строк. Учитывает кодировку сервера, кроме 0А, который считается переносом строки 
/// </summary>
public class ModbusStringConverter : ModbusConverterBase
{
    public ModbusStringConverter()
        : base(ElementType.String)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedConverterData = parameterModel.GetTypedConverterData<ModbusStringConverterData>();

        // An unknown or unavailable code page number makes GetEncoding throw.
        var encoding = Encoding.GetEncoding(typedConverterData.Table);

        var text = encoding.GetString(rawValue);

        text = ReplaceInvalidCharacters(text);

        var value = new StringParameterValue(text);

        return value;
    }

    /// <summary>
    /// Removes characters 0 to 31 except 10. Splitting on them with RemoveEmptyEntries and joining
    /// with nothing deletes them, so A, NUL, B, line feed, C becomes A, B, line feed, C.
    /// </summary>
    private string ReplaceInvalidCharacters(string source)
    {
        var invalidChar = new List<char>();
        
        for (var i = 0; i < 32; i++)
        {
            if (i == (char)10)
            {
                continue;
            }
            
            invalidChar.Add((char)i);
        }

        var parts = source.Split(invalidChar.ToArray(), StringSplitOptions.RemoveEmptyEntries);

        return string.Join(string.Empty, parts);
    }
}
