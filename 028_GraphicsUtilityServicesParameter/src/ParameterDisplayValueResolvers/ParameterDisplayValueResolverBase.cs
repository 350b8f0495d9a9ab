/*
 * Stores the element type that a display resolver serves and provides the default match, which
 * compares only that type. Subclasses that share a type override IsForElementType so they also
 * check the value's runtime class.
 */
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Services.Parameter.ParameterDisplayValueResolvers;

public class ParameterDisplayValueResolverBase
{
    private ElementType ElementType
    {
        get;
    }

    protected ParameterDisplayValueResolverBase(ElementType elementType)
    {
        ElementType = elementType;
    }

    public virtual bool IsForElementType(ElementType elementType, ParameterValueBase parameterValueBase)
    {
        return ElementType == elementType;
    }
}
