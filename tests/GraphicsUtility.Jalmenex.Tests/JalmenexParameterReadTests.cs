/*
 * Jalmenex parameters are read end to end. Each read serializes an AddParameterMessageDto the way
 * the configurer does and builds a fresh service provider with the additional, serial-connection
 * and Jalmenex registrations. It turns the message into a device and a parameter, then reads the
 * value over the fixture's pty from the JalmenexDevice program. Successful reads are compared as
 * strings. An unknown hash must give an error result that contains the device's error text.
 */
using System.Globalization;
using GraphicsUtility.Jalmenex.Extensions;
using GraphicsUtility.Messages.ParameterMessage;
using GraphicsUtility.Messages.ParameterMessage.Common;
using GraphicsUtility.Messages.ParameterMessage.Connection;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol;
using GraphicsUtility.Messages.ParameterMessage.JalmenexProtocol.Converter;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace GraphicsUtility.Jalmenex.Tests;

/// <summary>
/// A configurer message adds a Jalmenex parameter; the chart program's services read it from the device stand-in.
/// </summary>
public class JalmenexParameterReadTests(JalmenexDeviceFixture device) : IClassFixture<JalmenexDeviceFixture>
{
    /// <summary>
    /// Each row gives the hash, the Jalmenex type, the element type, the converter data and the
    /// expected string value. The rows cover float, signed integer, BCD fixed point, BCD time and
    /// bool.
    /// </summary>
    public static TheoryData<string, JalmenexTypeDto, ElementTypeDto, JalmenexParameterConverterDataDto, string> Parameters => new()
    {
        { "PV", JalmenexTypeDto.Float, ElementTypeDto.Float, new JalmenexFloatConverterDataDto { Size = 4, WithErrorCode = true }, "23.5" },
        { "CNT", JalmenexTypeDto.I, ElementTypeDto.Signed, new JalmenexParameterConverterDataDto { Size = 2 }, "-1234" },
        { "SP", JalmenexTypeDto.DEC_dot_SGND, ElementTypeDto.FixPoint,
            new JalmenexFormattedParameterConverterDataDto { FormatStorageType = JalmenexFormatStorageTypeDto.Bcd }, "-12.34" },
        { "TIME", JalmenexTypeDto.CLK_frm_Time, ElementTypeDto.Time,
            new JalmenexTimeParameterConverterDataDto { Size = 3, FormatStorageType = JalmenexFormatStorageTypeDto.Bcd }, "12:34:56" },
        { "R.S", JalmenexTypeDto.Bool, ElementTypeDto.Bool,
            new JalmenexBoolParameterConverterDataDto { Size = 2, BoolValue = new JalmenexBoolValueDto { FalseValue = 0, TrueValue = 1 } }, "True" },
    };

    [PtyTheory]
    [MemberData(nameof(Parameters))]
    public async Task Parameter_read_from_the_device_gives_the_served_value(
        string hash, JalmenexTypeDto jalmenexType, ElementTypeDto elementType, JalmenexParameterConverterDataDto converterData, string expected)
    {
        var result = await Read(hash, jalmenexType, elementType, converterData);

        Assert.True(result.IsOk(), result.ErrorMessage);
        // The value is compared through IStringValue, so each expected value is written as the
        // string form.
        Assert.Equal(expected, ((IStringValue)result.Value).GetString());
    }

    [PtyTheory]
    [InlineData("NO.SUCH", "error 1")]
    public async Task Unknown_hash_gives_an_error_result(string hash, string error)
    {
        // The device does not know this hash, so the read must end in an error result and not an
        // exception.
        var result = await Read(hash, JalmenexTypeDto.Float, ElementTypeDto.Float, new JalmenexFloatConverterDataDto { Size = 4 });

        Assert.True(result.IsError());
        Assert.Contains(error, result.ErrorMessage);
    }

    private async Task<GetParameterValueResult> Read(
        string hash, JalmenexTypeDto jalmenexType, ElementTypeDto elementType, JalmenexParameterConverterDataDto converterData)
    {
        // An assert rather than a skip: once socat is present, a device that failed to start
        // counts as a failure.
        Assert.True(device.IsAvailable, "the Jalmenex device stand-in did not start");
        // Invariant culture makes the expected strings such as "23.5" and "-12.34" use '.'
        // whatever the machine's culture.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var services = new ServiceCollection();
        services.AddAdditionalServices();
        services.AddSerialConnectionServices();
        services.AddJalmenexProtocolServices();
        // Each read gets its own provider, disposed when the read finishes.
        using var provider = services.BuildServiceProvider();

        // Serializing the DTOs gives JSON of the kind the configurer sends, so the message goes
        // through the same parsing. DataLength is copied from the converter data's Size.
        var message = JsonConvert.SerializeObject(new AddParameterMessageDto
        {
            DeviceMessage = new JalmenexDeviceDto
            {
                CommunicationProtocol = DeviceProtocolDto.Jalmenex, Id = Guid.NewGuid(), DeviceName = "TRM", Address = 16,
                DeviceConnection = new SerialPortDeviceConnectionDto
                {
                    SerialPort = device.PortName, BaudRate = 9600, DataBits = 8, StopBits = System.IO.Ports.StopBits.One
                }
            },
            ParameterDto = new JalmenexParameterDto
            {
                Id = Guid.NewGuid(), Name = hash, FullName = hash, Hash = hash, ElementType = elementType, JalmenexType = jalmenexType,
                DataLength = converterData.Size, ConvertDataDto = converterData
            }
        });
        // The device's Address 16 matches the --address the fixture gives the device program.
        var deviceModel = provider.GetRequiredService<IDeviceService>().GetDevice(message);
        var parameterService = provider.GetRequiredService<IParameterService>();
        return await parameterService.GetParameterValue(deviceModel, parameterService.GetParameter(message));
    }
}
