/*
 * Base of the Autodetect converters: each converts the raw bytes of one element type, named by
 * SupportedParameterType, into a parameter value. GetTypedParameter gives subclasses the Autodetect
 * form of the parameter.
 */
using GraphicsUtility.Autodetect.Extensions;
using GraphicsUtility.Autodetect.Models;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

public interface IAutodetectConverter
{
    ElementType SupportedParameterType { get; }
    ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel);
}

public abstract class AutodetectConverterBase : IAutodetectConverter
{
    protected AutodetectConverterBase(ElementType supportedParameterType) => SupportedParameterType = supportedParameterType;

    public ElementType SupportedParameterType { get; }

    public abstract ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel);

    protected static AutodetectParameterModel GetTypedParameter(ParameterModel parameterModel) => parameterModel.GetTypedParam();
}
