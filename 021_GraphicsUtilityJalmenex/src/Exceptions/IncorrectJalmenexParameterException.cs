/*
 * Raised when a parameter cannot be treated as an Jalmenex parameter; the message names that
 * parameter.
 */
using GraphicsUtility.Models.Parameters;

namespace GraphicsUtility.Jalmenex.Exceptions;

public class IncorrectJalmenexParameterException(ParameterModel parameterModel)
    : JalmenexExceptionBase($"Error while casting {parameterModel.Name} to jalmenex parameter");
