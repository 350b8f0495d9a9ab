/*
 * Checks how the value service turns each kind of parameter value into the number and text a chart
 * shows, with only the shared services registered. The DateTime number is an OLE Automation day
 * count, so the noon time adds .5. A float that carries an error text shows that text, with 0 as
 * its number.
 */
using System.Globalization;
using FluentAssertions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GraphicsUtility.Services.Tests;

public class ParameterValueServiceTests
{
    public static TheoryData<ParameterValueBase, ElementType, double, string> Values => new()
    {
        { new FloatParameterValue(2.5f), ElementType.Float, 2.5, "2.5" },
        { new FloatParameterValue(0, 3, "Break"), ElementType.Float, 0, "Break" },
        { new FixPointParameterValue(12345, 2), ElementType.FixPoint, 123.45, "123.45" },
        { new EnumParameterValue(1, new() { [0] = "Off", [1] = "On" }), ElementType.Enum, 1, "On" },
        { new DateTimeParameterValue(new DateTime(2026, 12, 18, 12, 0, 0)), ElementType.DateTime, 46374.5, "12/18/2026 12:00:00" },
        // No display resolver serves the test element type: the chart gets 0 and empty text.
        { new DoubleParameterValue(5), ElementType.Test, 0, "" },
    };

    [Theory]
    [MemberData(nameof(Values))]
    public void Turns_a_value_into_chart_number_and_text(ParameterValueBase value, ElementType type, double number, string text)
    {
        // Invariant culture fixes the decimal point and the date format that the expected texts
        // use.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var services = new ServiceCollection();
        services.AddAdditionalServices();
        var service = services.BuildServiceProvider().GetRequiredService<IParameterValueService>();

        // The 1e-4 tolerance absorbs rounding, for example 12345 with 2 decimals read back as
        // 123.45.
        service.GetDouble(value, type).Should().BeApproximately(number, 1e-4);
        service.GetString(value, type).Should().Be(text);
    }
}
