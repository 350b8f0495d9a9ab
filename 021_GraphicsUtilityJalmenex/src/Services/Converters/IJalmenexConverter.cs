/*
 * Contract for value converters: a test for whether a parameter fits, and the byte-to-value
 * conversion.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public interface IJalmenexConverter
{
    bool IsSatisfied(ParameterModel parameterModel);

    ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel);
}
