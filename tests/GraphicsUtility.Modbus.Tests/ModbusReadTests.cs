// Reads Modbus and Autodetect parameters the way the chart program does: configurer JSON through
// the registered device and parameter services, values from the Modbus device stand-in.
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using GraphicsUtility.Autodetect.Extensions;
using GraphicsUtility.Modbus.Extensions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.TcpConnection.Extensions;
using Microsoft.Extensions.DependencyInjection;
using ModbusDevice;
using Xunit;

namespace GraphicsUtility.Modbus.Tests;

public sealed class ModbusReadTests : IDisposable
{
    private static readonly string[] Table =
    [
        "hr:0=f32:12.5", "hr:2=i16:-1234", "ir:10=hex:30390000", "hr:20=str:Hello", "coil:0=1", "coil:1=0", "coil:2=1",
        "hr:30=f32le:12.5", "hr:32=hex:000000F5", "hr:34=i32le:12345", "hr:36=hex:0200", "hr:38=hex:B400", "hr:40=u16:1500",
    ];

    private readonly ServiceProvider _provider;
    /// <summary>
    /// xUnit makes a new class instance for each test, so each test gets its own slave at unit
    /// address 1, matching the "ModbusAddress":1 that Read puts into every device message.
    /// </summary>
    private readonly ModbusSlave _slave = new(RegisterTable.Parse(Table), 1);

    public ModbusReadTests()
    {
        // Registers the code-page encodings, which .NET does not provide by default, so string
        // converters can use them.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        // Invariant culture keeps expected texts such as "12.5" and "123.45" from taking a comma
        // as decimal separator.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var services = new ServiceCollection();
        services.AddAutodetectProtocolServices();
        services.AddModbusProtocolServices();
        services.AddTcpConnectionServices();
        services.AddSerialConnectionServices();
        services.AddAdditionalServices();
        // Both protocols and both connection types are registered, so the device service picks
        // Modbus or Autodetect and Tcp or Serial from the message itself.
        _provider = services.BuildServiceProvider();
    }

    public void Dispose() => _provider.Dispose();

    /// <summary>
    /// Builds one configurer "Parameter" message from the pieces. The device service parses the
    /// device and the parameter service parses the parameter, both from the same text, before the
    /// value is read. Fresh GUIDs keep ids unique per call, and the $$$ raw string takes holes in
    /// triple braces so the JSON's own braces stay literal.
    /// </summary>
    private async Task<GetParameterValueResult> Read(string protocol, string connection, string parameter)
    {
        var message = $$$"""
            {"ConfigurerMessageType":"Parameter",
             "DeviceMessage":{"CommunicationProtocol":"{{{protocol}}}","DeviceName":"dev","Id":"{{{Guid.NewGuid()}}}","ModbusAddress":1,"DeviceConnection":{{{connection}}}},
             "ParameterDto":{"Id":"{{{Guid.NewGuid()}}}","Name":"p","FullName":"p",{{{parameter}}}}}
            """;
        var device = _provider.GetRequiredService<IDeviceService>().GetDevice(message);
        var parameterService = _provider.GetRequiredService<IParameterService>();
        return await parameterService.GetParameterValue(device, parameterService.GetParameter(message));
    }

    private static string Tcp(int port) => $$"""{"ConnectionType":"Tcp","Address":"127.0.0.1","Port":{{port}}}""";

    /// <summary>
    /// Returns the Modbus fields of a ParameterDto as a brace-less JSON fragment for Read to splice
    /// in. registers counts 16-bit registers, while the converter's own DataLength counts bytes: 2
    /// registers give 4.
    /// </summary>
    private static string ModbusParameter(string type, string command, int address, int registers, bool lowWordFirst,
        bool lowByteFirst, string converterData)
        => $$"""
           "ElementType":"{{type}}","ModbusReadCommand":"{{command}}","ModbusAddress":{{address}},"DataLength":{{registers}},
           "IsLittleEndianWords":{{(lowWordFirst ? "true" : "false")}},"IsLittleEndian":{{(lowByteFirst ? "true" : "false")}},
           "ModbusConverterData":{{{converterData}}}
           """;

    /// <summary>
    /// The Unsigned coil row reads coils 0..2 as 1,0,1; Modbus packs the lowest coil into bit 0, so
    /// the value is 1 + 4 = 5. The FixPoint row applies "PointPosition":2 to the input register at
    /// 10 to give 123.45.
    /// </summary>
    [Theory]
    [InlineData("Float", "ReadHoldingRegisters", 0, 2, false, false, "\"DataLength\":4", "12.5")]
    [InlineData("Signed", "ReadHoldingRegisters", 2, 1, true, false, "\"DataLength\":2", "-1234")]
    [InlineData("FixPoint", "ReadInputRegisters", 10, 2, true, false, "\"DataLength\":4,\"PointPosition\":2", "123.45")]
    [InlineData("String", "ReadHoldingRegisters", 20, 3, true, true, "\"DataLength\":6,\"Table\":1251", "Hello")]
    [InlineData("Unsigned", "ReadCoil", 0, 3, true, false, "\"DataLength\":1", "5")]
    [InlineData("Time", "ReadHoldingRegisters", 40, 1, true, false, "\"DataLength\":2", "00:00:01.5000000")]
    public async Task ModbusTcpParameterGivesTheServedValue(string type, string command, int address, int registers,
        bool lowWordFirst, bool lowByteFirst, string converterData, string expected)
    {
        // Port 0 lets the OS pick a free port; server.Port is the one actually bound, and
        // disposing stops the server.
        using var server = new TcpServer(_slave, 0);

        var result = await Read("Modbus", Tcp(server.Port),
            ModbusParameter(type, command, address, registers, lowWordFirst, lowByteFirst, converterData));

        Assert.True(result.IsOk(), result.ErrorMessage);
        Assert.Equal(expected, result.Value.ToString());
    }

    [Fact]
    public async Task SlaveExceptionReplyGivesAnErrorResult()
    {
        using var server = new TcpServer(_slave, 0);

        // Register 100 is not in the table, so the slave answers with Modbus exception 2 (illegal
        // data address), and the read must report that as an error.
        var result = await Read("Modbus", Tcp(server.Port),
            ModbusParameter("Signed", "ReadHoldingRegisters", 100, 1, true, false, "\"DataLength\":2"));

        Assert.True(result.IsError());
        Assert.Contains("Exception Code: 2", result.ErrorMessage);
    }

    [Fact]
    public async Task DeviceThatDoesNotAnswerGivesAnErrorResult()
    {
        // Binding port 0 yields a free port number; stopping the listener leaves nothing there, so
        // the connection fails.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var result = await Read("Modbus", Tcp(port),
            ModbusParameter("Signed", "ReadHoldingRegisters", 2, 1, true, false, "\"DataLength\":2"));

        Assert.True(result.IsError());
        // A failed read still carries a value, which prints as "-".
        Assert.Equal("-", result.Value.ToString());
    }

    /// <summary>
    /// Runs only where socat is installed; see SocatFactAttribute.
    /// </summary>
    [SocatFact]
    public async Task ModbusRtuParameterThroughPtyPairGivesTheServedValue()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        // socat joins two pseudo-terminals back to back and links them as master and device in the
        // temp directory; bytes written to one come out of the other.
        using var socat = Process.Start("socat", $"pty,raw,echo=0,link={dir}/master pty,raw,echo=0,link={dir}/device");
        try
        {
            // socat makes the links after it starts, so the test polls for both for up to three
            // seconds.
            var deadline = DateTime.Now.AddSeconds(3);
            while (!(File.Exists($"{dir}/master") && File.Exists($"{dir}/device")) && DateTime.Now < deadline)
            {
                await Task.Delay(20);
            }

            using var server = new RtuServer(_slave, $"{dir}/device", 9600);
            var serial = $$"""{"ConnectionType":"Serial","Address":"","SerialPort":"{{dir}}/master","BaudRate":9600,"Parity":"None","DataBits":8,"StopBits":"One"}""";

            var result = await Read("Modbus", serial,
                ModbusParameter("Float", "ReadHoldingRegisters", 0, 2, false, false, "\"DataLength\":4"));

            Assert.True(result.IsOk(), result.ErrorMessage);
            Assert.Equal("12.5", result.Value.ToString());
        }
        finally
        {
            // socat must be killed or it outlives the test; the short wait lets it let go of the
            // ptys before the directory is deleted.
            socat.Kill();
            socat.WaitForExit(2000);
            Directory.Delete(dir, true);
        }
    }

    /// <summary>
    /// Autodetect parameters give only a register, a word count and converter data, with no word or
    /// byte order flags. Both Float rows share one error-code map: register 30 holds a plain 12.5,
    /// while register 32 holds a value listed in that map, so it reads as "Overload". Enum expects
    /// Fault, index 2 of Strings, within MinValue..MaxValue.
    /// </summary>
    [Theory]
    [InlineData("Float", 30, 2, "\"DataLength\":4,\"ErrorCodeStringCollection\":{\"245\":\"Overload\"}", "12.5")]
    [InlineData("Float", 32, 2, "\"DataLength\":4,\"ErrorCodeStringCollection\":{\"245\":\"Overload\"}", "Overload")]
    [InlineData("FixPoint", 34, 2, "\"DataLength\":4,\"PointPosition\":2", "123.45")]
    [InlineData("Enum", 36, 1, "\"DataLength\":2,\"MinValue\":0,\"MaxValue\":2,\"Strings\":[\"Off\",\"On\",\"Fault\"]", "Fault")]
    [InlineData("String", 20, 3, "\"DataLength\":6", "Hello")]
    [InlineData("TimeZone", 38, 1, "\"DataLength\":2", "(UTC+03:00)")]
    public async Task AutodetectParameterGivesTheServedValue(string type, int register, int words, string converterData, string expected)
    {
        using var server = new TcpServer(_slave, 0);

        var result = await Read("Autodetect", Tcp(server.Port),
            $$"""
            "ElementType":"{{type}}","ModbusRegistry":{{register}},"WordsLength":{{words}},"AutodetectConverterData":{{{converterData}}}
            """);

        Assert.True(result.IsOk(), result.ErrorMessage);
        // Only the offset prefix of the time-zone text is fixed; the rest of the display name is
        // not checked.
        if (type == "TimeZone")
        {
            Assert.StartsWith(expected, result.Value.ToString());
            return;
        }

        Assert.Equal(expected, result.Value.ToString());
    }
}

/// <summary>Skipped where socat, which makes the pty pair, is not installed.</summary>
public sealed class SocatFactAttribute : FactAttribute
{
    /// <summary>
    /// Checks only these two install paths; socat installed elsewhere on PATH still skips the test.
    /// </summary>
    public SocatFactAttribute()
    {
        if (!File.Exists("/usr/bin/socat") && !File.Exists("/usr/local/bin/socat"))
        {
            Skip = "socat is not installed";
        }
    }
}
