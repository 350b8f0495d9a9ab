/*
 * Builds devices and parameters from whole configurer messages through the registered services.
 * HART and Modbus protocols and both connection types are all registered, so the message alone
 * picks the models. Each row gives the expected device model, its connection settings, the
 * parameter model, and the parameter's element type, trimmed full name and default value; the
 * parameter service must also keep each parsed parameter under its device's name.
 */
using System.IO.Ports;
using FluentAssertions;
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Hart.Models;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Modbus.Models;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.TcpConnection.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GraphicsUtility.Services.Tests;

public class ConfigurerParameterMessageTests
{
    /// <summary>
    /// HART over serial: numeric Parity 1 must become Parity.Odd and StopBits 1 StopBits.One, and
    /// with no DefaultValue in the message the parameter's default is "-".
    /// </summary>
    private const string HartSerialMessage = """
        {"ConfigurerMessageType":0,
         "DeviceMessage":{"CommunicationProtocol":1,"DeviceName":"HartDevice","UserDeviceName":"PT-1","Id":"33333333-3333-3333-3333-333333333333",
           "ShortAddress":{"PollingAddress":2},"LongAddress":{"ManufacturerIdentificationCode":38,"ManufacturerDeviceTypeCode":5,"DeviceIdentificationNumber":"AQID"},
           "DeviceConnection":{"ConnectionType":0,"Address":"2","SerialPort":"/dev/ttyUSB0","BaudRate":1200,"Parity":1,"DataBits":8,"StopBits":1}},
         "ParameterDto":{"Id":"44444444-4444-4444-4444-444444444444","Name":"PV","ElementType":0,"FullName":"Primary variable","HartReadCommand":1,"ReadParameterMessageDto":2}}
        """;

    /// <summary>
    /// The Modbus row expects the padded " Temperature " full name to come out trimmed.
    /// </summary>
    public static TheoryData<string, Type, object, Type, ElementType, string, string> Messages => new()
    {
        { ConfigurerMessageTests.ModbusTcpMessage, typeof(ModbusDeviceModel), new TcpDeviceConnectionSettings("127.0.0.1") { Port = 1502 },
          typeof(ModbusParameterModel), ElementType.FixPoint, "Temperature", "20.5" },
        { HartSerialMessage, typeof(HartDeviceModel), new SerialDeviceConnectionSettings("2") { SerialPort = "/dev/ttyUSB0", BaudRate = 1200, Parity = Parity.Odd, DataBits = 8, StopBits = StopBits.One },
          typeof(HartParameterModel), ElementType.Float, "Primary variable", "-" },
    };

    [Theory]
    [MemberData(nameof(Messages))]
    public void Message_becomes_device_with_connection_settings_and_parameter(
        string message, Type deviceType, object connection, Type parameterType, ElementType elementType, string fullName, string defaultValue)
    {
        var services = new ServiceCollection();
        services.AddHartProtocolServices();
        services.AddModbusProtocolServices();
        services.AddTcpConnectionServices();
        services.AddSerialConnectionServices();
        services.AddAdditionalServices();
        // A new provider for each row keeps the parameter list down to this row's parameter, which
        // the ContainSingle check relies on.
        using var provider = services.BuildServiceProvider();

        var device = provider.GetRequiredService<IDeviceService>().GetDevice(message);
        var parameterService = provider.GetRequiredService<IParameterService>();
        var parameter = parameterService.GetParameter(message);

        device.Should().BeOfType(deviceType);
        // BeEquivalentTo compares the settings member by member, so every field of the message's
        // connection section must come through.
        device.DeviceConnectionSettings.Should().BeOfType(connection.GetType()).And.BeEquivalentTo(connection);
        parameter.Should().BeOfType(parameterType);
        parameter.ElementType.Should().Be(elementType);
        parameter.FullName.Should().Be(fullName);
        ((string)parameter.DefaultValue).Should().Be(defaultValue);
        parameterService.GetParameters(device.DeviceName).Should().ContainSingle().Which.Should().BeSameAs(parameter);
    }
}
