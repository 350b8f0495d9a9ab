/*
 * Fills a code-to-message table once, in the static constructor: code 0 gets the generic message
 * and codes 0xF0 to 0xFF get their own resources.
 */
using System.Collections.Generic;
using System.Linq;
using CommonMxCommunication.ExtensionMethods;
using CommonMxCommunication.Properties;

namespace CommonMxCommunication.DeviceStructs
{
    public static class ErrorCodeStringCollection
    {
        public static Dictionary<int, string> Strings { get; private set; }

        static ErrorCodeStringCollection()
        {
            Strings = new Dictionary<int, string>();
            Strings.Add(0, ErrorCodeResources.Err);
            foreach (var i in Enumerable.Range(0xf0, 16))
            {
                try
                {

                    // The resource name uses the decimal code, so 0xF0 looks up Err240. A missing
                    // resource throws, and that code is skipped.
                    var tempString = ResourceHelper.GetResourceLookup(typeof(ErrorCodeResources), $"Err{i}");
                    Strings.Add(i, tempString);
                }
                catch (System.Exception)
                { }
            }
        }
    }
}
