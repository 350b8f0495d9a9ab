/*
 * Keeps the raw value boxed; GetValue<T> returns default for null, otherwise casts, throwing on a
 * type mismatch.
 */
namespace GraphicsUtility.Models.Parameters.ParameterValues;

public class ParameterValueBase
{
    public ParameterValueBase(object value) => Value = value;

    // A value shows as its own text: IStringValue's text, else the boxed value's.
    public override string ToString() => this is IStringValue stringValue ? stringValue.GetString() : Value?.ToString() ?? string.Empty;

    // ParameterModel.DefaultValue is set and read as text by the services and the app.
    public static implicit operator ParameterValueBase(string value) => new StringParameterValue(value);
    public static implicit operator string(ParameterValueBase value) => value?.ToString() ?? string.Empty;

    private object Value { get; }

    protected T? GetValue<T>()
    {
        if (Value == null) return default;

        return (T)Value;
    }
}
