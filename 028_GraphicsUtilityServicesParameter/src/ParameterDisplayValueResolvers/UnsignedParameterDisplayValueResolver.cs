/*
 * Handles Unsigned elements. A UlongParameterValue gives its number and its decimal text. Any
 * other value object falls back to its own ToString, which is parsed as a double for the numeric
 * form. A failed parse is logged and yields 0 instead of throwing.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Extensions;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class UnsignedParameterDisplayValueResolver : ParameterDisplayValueResolverBase, IParameterDisplayValueResolver
{
    public UnsignedParameterDisplayValueResolver() : base(ElementType.Unsigned)
    {
    }

    private const string _className = nameof(UnsignedParameterDisplayValueResolver);

    public double GetDouble(ParameterValueBase parameterValueBase)
    {
        double resultValue = 0;
        if (parameterValueBase is not UlongParameterValue ulongParameterValue)
        {
            // For values of another class, the object's ToString text is parsed with the current
            // culture. Text such as "42" gives 42, and non-numeric text ends up in the catch.
            string source = parameterValueBase.ToString();
            try
            {
                resultValue = Convert.ToDouble(source);
                return resultValue;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                e.LogException(_className, nameof(GetDouble), parameterValueBase);
                return 0;
            }

        }
        ulong value = ulongParameterValue.GetValue();
        if (double.IsNaN(value))
        {
            return 0;
        }

        // Converting ulong to double rounds above 2^53, so the largest ulong reads as about
        // 1.8e19.
        resultValue = value;
        return resultValue;
    }

    public string GetString(ParameterValueBase parameterValueBase)
    {
        if (parameterValueBase is not UlongParameterValue ulongParameterValue)
        {
            // The fallback text is whatever the value object's ToString returns, so a value of
            // another class still shows something instead of empty text.
            return parameterValueBase.ToString();
        }

        ulong value = ulongParameterValue.GetValue();
        if (double.IsNaN(value))
        {
            return "NaN";
        }

        return value.ToString();
    }
}
