/*
 * Builds, once on first use of the class, a shared map from numeric error codes to localized
 * message text. Code 0 gets the general error text. Codes 240 through 255 are read from resources
 * named Err240 to Err255, and a code whose lookup throws is left out of the map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalibrationUtilityTool.CommonTools;
using CommonMxCommunication.Properties;
namespace Adjustment.CommonCommunication.DeviceStructs
{
    public static class ErrorCodeStringCollection
    {
        public static Dictionary<int, string> Strings { get; private set; } 

        static ErrorCodeStringCollection()
        {
            Strings = new Dictionary<int, string>
            {
               {0,ErrorCodeResources.Err},
            };
            foreach (var index in Enumerable.Range(240, 16))
            {
                try
                {
                    string errorString = ResourceHelper.GetResourceLookup(
                        typeof(ErrorCodeResources),
                        $"Err{index}");
                    Strings.Add(index, errorString);
                }
                catch (Exception)
                {
                }
            }
        }

    }
}
