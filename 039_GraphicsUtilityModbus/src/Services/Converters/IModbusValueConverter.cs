/*
 * Contract for turning raw register bytes into a typed parameter value, where IsSatisfied reports
 * which element types a converter handles.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Modbus.Services.Converters;

public interface IModbusValueConverter
{
    bool IsSatisfied(ElementType elementType);
    ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel);
}
