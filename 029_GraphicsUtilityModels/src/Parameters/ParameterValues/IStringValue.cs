/*
 * Implemented by values that can be shown as text.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public interface IStringValue
{
    string GetString();
}
