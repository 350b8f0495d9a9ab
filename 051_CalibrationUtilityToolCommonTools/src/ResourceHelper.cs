/*
 * Reads a string from a resource class by looking up a public static property with the given name
 * through reflection. A null type or name gives null; a missing or non-string property throws
 * InvalidOperationException.
 */
namespace CalibrationUtilityTool.CommonTools
{
    using System;
    using System.Reflection;

    /// <summary>
    /// The one shared copy of the resource lookup (CommonMxCommunication has the same code).
    /// </summary>
    public class ResourceHelper
    {
        public static string GetResourceLookup(Type resourceType, string resourceName)
        {
            if (resourceType != null && resourceName != null)
            {
                // Instance and non-public properties do not match, so a resource kept in one
                // counts as missing.
                PropertyInfo theStringProperty = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public);
                if (theStringProperty == null)
                {
                    throw new InvalidOperationException("Resource Type Does Not Have Property");
                }
                if(theStringProperty.PropertyType != typeof(string))
                {
                    throw new InvalidOperationException("Resource Property is Not String Type");
                }
                // The property is static, so no target object is passed.
                return (string) theStringProperty.GetValue(null, null);
            }
            return null;
        }
    }
}
