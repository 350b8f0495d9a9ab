/*
 * Decodes a signed integer of the configured length and pairs it with the point position from
 * ModbusFixPointConverterData, so the integer and the place of its point travel together.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Modbus.Models.ConverterData;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusFixPointConverter : ModbusConverterBase
{
    public ModbusFixPointConverter()
        : base(ElementType.FixPoint)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);

        // The length comes from the converter data, not from ModbusParameterModel.DataLength.
        var dataLength = typedParameter.ModbusConverterData.DataLength;

        // Unlike the enum and string converters, mismatched converter data does not throw here;
        // see the fallback below.
        var fixPointConverterData = GetTypedConverterData(typedParameter);

        var val = rawValue.ToLong(dataLength);

        var value = new FixPointParameterValue(val, fixPointConverterData.PointPosition);

        return value;
    }

    private ModbusFixPointConverterData GetTypedConverterData(ModbusParameterModel parameterModel)
    {
        // Converter data of any other type yields point position 0.
        return parameterModel.ModbusConverterData as ModbusFixPointConverterData 
               ?? new ModbusFixPointConverterData(string.Empty, 0, 0);
    }
}
