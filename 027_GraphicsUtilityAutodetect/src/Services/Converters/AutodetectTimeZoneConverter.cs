/*
 * Reads the raw bytes as a signed count of minutes from UTC, using the configured DataLength. It
 * returns the first system time zone whose base offset equals that count, or UTC when none
 * matches.
 */
using System.Diagnostics;
using GraphicsUtility.Common;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;

namespace GraphicsUtility.Autodetect.Services.Converters;

[DebuggerDisplay("{GetType().Name} (для {SupportedParameterType})")]
public class AutodetectTimeZoneConverter : AutodetectConverterBase
{
    public AutodetectTimeZoneConverter() : base(ElementType.TimeZone)
    {
    }

    public override TimeZoneParameterValue Convert(byte[] rawValue, ParameterModel parameterModel)
    {
        var typedParameter = GetTypedParameter(parameterModel);
        var minutes = ByteExtensions.ToLong(rawValue, typedParameter.AutodetectConverterData.DataLength);
        var tzs = TimeZoneInfo.GetSystemTimeZones().ToList();
        // Only BaseUtcOffset is compared, so daylight saving is ignored. For example, 180 picks
        // whichever zone at UTC+03:00 comes first in the host's list.
        var tz = tzs.FirstOrDefault(tz => tz.BaseUtcOffset == TimeSpan.FromMinutes(minutes));
        var value = new TimeZoneParameterValue(tz ?? TimeZoneInfo.Utc);
        return value;
    }
}
