/*
 * Bundles the device information to display: a main list and an additional list of three-string
 * tuples, plus a title for the additional list. The references passed in are stored as they are,
 * with no copying.
 */
using System;
using System.Collections.Generic;
using UIThemes;

namespace Configurer.CommonObjects.Services
{
    public class DeviceInfo
    {
        public DeviceInfo(IReadOnlyList<Tuple<string, string, string>> mainInfo, IReadOnlyList<Tuple<string, string, string>> additionalInfo, string additionalInfoTitle)
        {
            MainInfo = mainInfo;
            AdditionalInfo = additionalInfo;
            AdditionalInfoTitle = additionalInfoTitle;
        }
        /// <summary>
        /// Each entry is a three-string tuple; this class gives no meaning to its three parts.
        /// </summary>
        public IReadOnlyList<Tuple<string, string, string>> MainInfo { get; }
        public IReadOnlyList<Tuple<string, string, string>> AdditionalInfo { get; }

        public string AdditionalInfoTitle { get; }
    }
}
