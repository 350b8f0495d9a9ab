/*
 * Looks up a named string in the resources tied to a type, giving an empty string when the lookup
 * throws.
 */
using System;
using System.Resources;

namespace Jalmenex.Common.Tools.Extensions
{
    public static class ResourceExtension
    {
        public static string GetResourceString(Type resource, string name)
        {
            try
            {
                var rs = new ResourceManager(resource);
                // A name absent from existing resources yields null here, not an empty string.
                return rs.GetString(name);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
