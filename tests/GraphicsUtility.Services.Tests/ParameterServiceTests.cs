/*
 * Tests the parameter service with only the test protocol registered. A test device reads through
 * its resolver, and a device that no resolver accepts gives an error result naming the parameter.
 * Messages missing a section throw the matching exception. CreateService builds a fresh provider
 * on every call, so no state passes between tests.
 */
using FluentAssertions;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Services.Exceptions;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.TestProtocol.Extensions;
using GraphicsUtility.TestProtocol.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GraphicsUtility.Services.Tests;

public class ParameterServiceTests
{
    private static IParameterService CreateService()
    {
        var services = new ServiceCollection();
        services.AddTestProtocolServices();
        services.AddAdditionalServices();
        return services.BuildServiceProvider().GetRequiredService<IParameterService>();
    }

    [Fact]
    public async Task Reads_a_test_device_through_its_registered_resolver()
    {
        var device = new TestDeviceModel(Guid.NewGuid(), "Test", "Test");
        var parameter = new TestParameterModel(Guid.NewGuid(), "P", ElementType.Test, "P");

        var result = await CreateService().GetParameterValue(device, parameter);

        result.IsOk().Should().BeTrue();
        result.DeviceId.Should().Be(device.Id);
        // The test resolver's value is only checked to lie within 0..999, not pinned to one
        // number.
        result.Value.Should().BeOfType<DoubleParameterValue>().Which.GetValue().Should().BeInRange(0, 999);
    }

    [Fact]
    public async Task Reports_an_error_when_no_resolver_fits_the_device()
    {
        // A plain DeviceModel named "Modbus" is not a test device, and no Modbus services are
        // registered, so no resolver fits.
        var device = new DeviceModel(Guid.NewGuid(), "Modbus", "Modbus");
        var parameter = new ParameterModel(Guid.NewGuid(), "P", ElementType.Float, "P");

        var result = await CreateService().GetParameterValue(device, parameter);

        result.IsError().Should().BeTrue();
        result.ParameterId.Should().Be(parameter.Id);
        result.ErrorMessage.Should().Contain(parameter.Id.ToString());
    }

    /// <summary>
    /// Without ParameterDto the parameter parse fails; without DeviceMessage the device parse
    /// fails; with both, protocol 0 has no registered resolver here.
    /// </summary>
    [Theory]
    [InlineData("""{"DeviceMessage":{"CommunicationProtocol":0}}""", typeof(ParameterParseException))]
    [InlineData("""{"ParameterDto":{"Name":"P"}}""", typeof(DeviceParseException))]
    [InlineData("""{"DeviceMessage":{"CommunicationProtocol":0},"ParameterDto":{"Name":"P"}}""", typeof(ParamResolverNotFoundException))]
    public void Rejects_a_message_it_cannot_build_a_parameter_from(string message, Type exceptionType)
    {
        var act = () => CreateService().GetParameter(message);

        // BeOfType demands the exact exception type, so a subclass would fail the row.
        act.Should().Throw<Exception>().Which.Should().BeOfType(exceptionType);
    }
}
