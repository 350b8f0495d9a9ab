using System;

namespace Configurer.CommonObjects.Exceptions
{
    /// <summary>
    /// Exception with no message or data, marking an error value.
    /// </summary>
    public class ParameterErrorValueException : Exception
    {
        public ParameterErrorValueException()
        { }
    }
}
