/*
 * Keeps the raw value boxed; GetValue<T> returns default for null, otherwise casts, throwing on a
 * type mismatch.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public abstract class ParameterValueBase
{
    protected ParameterValueBase(object value) => Value = value;

    private object Value { get; }

    protected T? GetValue<T>()
    {
        if (Value == null) return default;

        return (T)Value;
    }
}
