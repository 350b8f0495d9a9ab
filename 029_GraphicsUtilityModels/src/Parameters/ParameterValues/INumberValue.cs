/*
 * Implemented by values that can be plotted as a double.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public interface INumberValue
{
    double GetDouble();
}
