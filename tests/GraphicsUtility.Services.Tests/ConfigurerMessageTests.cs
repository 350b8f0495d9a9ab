/*
 * Checks the JSON helpers that read a configurer message: the message type comes straight from the
 * text, and the device and parameter sections and their type enums come from a parsed JObject. The
 * sample uses numbers for its enums, and absent fields read as Undefined or null rather than
 * throwing.
 */
using FluentAssertions;
using GraphicsUtility.Common;
using GraphicsUtility.Messages;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.Connection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GraphicsUtility.Services.Tests;

public class ConfigurerMessageTests
{
    // The shape of AddParameterMessageDto as the configurer serializes it (enums as numbers).
    internal const string ModbusTcpMessage = """
        {"ConfigurerMessageType":0,
         "DeviceMessage":{"CommunicationProtocol":0,"DeviceName":"MX210","UserDeviceName":"Boiler","Id":"11111111-1111-1111-1111-111111111111",
           "ModbusAddress":7,"DeviceConnection":{"ConnectionType":1,"Address":"127.0.0.1","Port":1502}},
         "ParameterDto":{"Id":"22222222-2222-2222-2222-222222222222","Name":"T1","ElementType":1,"FullName":" Temperature ","DefaultValue":"20.5",
           "ModbusAddress":16,"ModbusReadCommand":2,"DataLength":2,"ModbusConverterData":{"DataLength":2,"PointPosition":1}}}
        """;

    [Fact]
    public void Reads_type_device_and_parameter_sections()
    {
        // Numeric ConfigurerMessageType 0 must map to Parameter, protocol 0 to Modbus, connection
        // 1 to Tcp and element type 1 to FixPoint.
        ModbusTcpMessage.GetConfigurerMessageType().Should().Be(ConfigurerMessageTypeDto.Parameter);
        var message = JObject.Parse(ModbusTcpMessage);

        var device = message.GetDeviceMessage()!;
        device.GetDeviceType().Should().Be(DeviceProtocolDto.Modbus);
        device.GetDeviceConnectionType().Should().Be(ConnectionTypeDto.Tcp);
        device["DeviceName"]!.ToString().Should().Be("MX210");

        var parameter = message.GetParamMessage()!;
        parameter.GetParamType().Should().Be(ElementTypeDto.FixPoint);
        parameter["Name"]!.ToString().Should().Be("T1");
    }

    [Fact]
    public void Missing_fields_read_as_undefined_or_null()
    {
        """{"Other":1}""".GetConfigurerMessageType().Should().Be(ConfigurerMessageTypeDto.Undefined);
        // This message has no ParameterDto and a device section with no protocol or connection
        // fields.
        var message = JObject.Parse("""{"DeviceMessage":{"DeviceName":"X"}}""");
        message.GetParamMessage().Should().BeNull();
        message.GetDeviceMessage()!.GetDeviceType().Should().BeNull();
        message.GetDeviceMessage()!.GetDeviceConnectionType().Should().BeNull();
    }
}
