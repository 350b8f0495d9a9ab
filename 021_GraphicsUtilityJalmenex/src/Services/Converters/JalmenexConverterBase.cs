/*
 * Common base for Jalmenex value converters. Each subclass declares which element types and which
 * single Jalmenex type it handles. Non-Jalmenex parameters are seen as Jalmenex type ASCII, so only a
 * converter declaring ASCII can match them.
 */
using System;
using System.Collections.Generic;

using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Jalmenex.Models;

namespace GraphicsUtility.Jalmenex.Services.Converters;

public abstract class JalmenexConverterBase(HashSet<ElementType> elementTypes, JalmenexType jalmenexType) : IJalmenexConverter
{
    public bool IsSatisfied(ParameterModel parameterModel)
    {
        // Both the element type and the Jalmenex type must match.
        return elementTypes.Contains(parameterModel.ElementType)
               && parameterModel.GetTypedParam().JalmenexType == jalmenexType;
    }

    public abstract ParameterValueBase Convert(byte[] rawValue, ParameterModel parameterModel);
}
