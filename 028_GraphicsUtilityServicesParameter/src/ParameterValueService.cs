/*
 * Turns a parameter value into a number or into display text by handing it to the first display
 * resolver that accepts both the element type and the value object. Both public methods use the
 * same lookup and the same failure rule. When no resolver matches, or when anything throws, they
 * return a neutral result (0 or empty text) instead of an error, and every step is logged.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Exceptions;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

namespace GraphicsUtility.Services.Parameter;

public class ParameterValueService : IParameterValueService
{
    private readonly IEnumerable<IParameterDisplayValueResolver> _displayValueResolvers;
    private const string _className = nameof(ParameterValueService);

    public ParameterValueService(IEnumerable<IParameterDisplayValueResolver> displayValueResolvers)
    {
        _displayValueResolvers = displayValueResolvers;
    }

    /// <summary>
    /// Returns 0 when no resolver matches or when the resolver throws. An exception is written to
    /// the console as well as to the log.
    /// </summary>
    public double GetDouble(ParameterValueBase parameterValueBase, ElementType elementType)
    {
        double resultValue = 0;
        try
        {
            var resolver = GetDsiplayValueResolver(elementType, parameterValueBase);
            LogExtensions.LogInfo(_className, nameof(GetDouble), $"resolver for parameter value is {resolver?.GetType()}", parameterValueBase, elementType);
            if (resolver == null)
            {
                return resultValue;
            }

            resultValue = resolver.GetDouble(parameterValueBase);
            LogExtensions.LogInfo(_className, nameof(GetDouble), $"resolved double for parameter is {resultValue.ToString()}", parameterValueBase, elementType);

            return resultValue;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            e.LogException(_className, nameof(GetDouble), parameterValueBase, elementType);
            return resultValue;
        }
    }

    /// <summary>
    /// A null result from the resolver becomes empty text. If the logging after the call throws,
    /// the text that was already resolved is still returned from the catch.
    /// </summary>
    public string GetString(ParameterValueBase parameterValueBase, ElementType elementType)
    {
        string resultValue = string.Empty;
        try
        {
            var resolver = GetDsiplayValueResolver(elementType, parameterValueBase);
            LogExtensions.LogInfo(_className, nameof(GetString), $"resolver for parameter value is {resolver?.GetType()}", parameterValueBase, elementType);

            if (resolver == null)
            {
                return resultValue;
            }

            resultValue = resolver.GetString(parameterValueBase);
            LogExtensions.LogInfo(_className, nameof(GetString), $"resolved string for parameter is {resultValue}", parameterValueBase, elementType);
            return resultValue ?? string.Empty;
        }
        catch (Exception e)
        {
            e.LogException(_className, nameof(GetString), parameterValueBase, elementType);
            return resultValue;
        }
    }

    /// <summary>
    /// The value object is passed along so that resolvers sharing one element type, such as the
    /// float and double ones, can choose by the value's runtime type. When several resolvers match,
    /// the first one registered wins.
    /// </summary>
    private IParameterDisplayValueResolver? GetDsiplayValueResolver(ElementType paramType, ParameterValueBase parameterValueBase)
    {
        return _displayValueResolvers.FirstOrDefault(x => x.IsForElementType(paramType, parameterValueBase));
    }
}
