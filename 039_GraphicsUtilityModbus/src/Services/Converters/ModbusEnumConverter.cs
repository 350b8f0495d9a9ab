/*
 * Turns raw bytes into an enumeration value by pairing the unsigned number with the PossibleValues
 * table from the parameter's ModbusEnumConverterData.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Modbus.Models.ConverterData;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusEnumConverter : ModbusConverterBase
{
    public ModbusEnumConverter()
        : base(ElementType.Enum)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        // Throws IncorrectModbusConverterData when the parameter is not a Modbus parameter or its
        // converter data is not enum data.
        var typedParameter = parameterModel.GetTypedConverterData<ModbusEnumConverterData>();

        var unsigned = rawValue.ToUlong();

        // In the default unchecked context, numbers above long.MaxValue wrap to negative keys.
        var value = new EnumParameterValue((long)unsigned, typedParameter.PossibleValues);

        return value;
    }
}
