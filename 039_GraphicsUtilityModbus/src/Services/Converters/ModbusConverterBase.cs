/*
 * Default converter bound to one ElementType. IsSatisfied lets a caller find the converter for a
 * parameter's type, Convert turns raw bytes into a parameter value, and GetTypedParameter gives
 * subclasses the Modbus-specific model.
 */
using GraphicsUtility.Modbus.Exceptions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Modbus.Models;

namespace GraphicsUtility.Modbus.Services.Converters;

/// <summary>
/// Предоставляет класс-реализацию по-умолчанию интерфейса ModbusValueConverter,
/// сохраняет пришедшие данные как строку.
/// </summary>
public class ModbusConverterBase : IModbusValueConverter
{
    public ModbusConverterBase(ElementType elementType) => ElementType = elementType;

    private ElementType ElementType { get; }
    public bool IsSatisfied(ElementType elementType) => elementType == ElementType;

    public virtual ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        // Joins each byte's decimal text with no separator, so bytes 1 and 23 become "123".
        return new StringParameterValue(string.Join(string.Empty, rawValue));
    }

    protected static ModbusParameterModel GetTypedParameter(ParameterModel parameterModel)
    {
        // Any other model, including null, throws instead of returning null.
        return parameterModel as ModbusParameterModel ?? throw new IncorrectModbusParameterTypeException(parameterModel);
    }
}
