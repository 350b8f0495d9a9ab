/*
 * Decodes a signed integer from raw bytes and wraps it in LongParameterValue. It passes the
 * converter data's DataLength to ToLong, so the width comes from the parameter's converter
 * settings.
 */
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Modbus.Models;

namespace GraphicsUtility.Modbus.Services.Converters;

public class ModbusSignedConverter : ModbusConverterBase
{
    public ModbusSignedConverter()
        : base(ElementType.Signed)
    {
    }

    public override ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        // Throws IncorrectModbusParameterTypeException for non-Modbus parameters before any bytes
        // are read.
        var typedParameter = GetTypedParameter(parameterModel);

        var dataLength = typedParameter.ModbusConverterData.DataLength;
        
        var signed = rawValue.ToLong(dataLength);

        var value = new LongParameterValue(signed);

        return value;
    }
}
