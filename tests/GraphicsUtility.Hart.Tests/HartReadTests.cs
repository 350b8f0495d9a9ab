/*
 * The program's HART module reads values from a separate HartDevice program over a pty pair made
 * by socat. The fixture links two pty paths in the temp folder and starts HartDevice.dll on the
 * -dev end with fixed answers (id 7,8,9, PV 3.25, current 8, upper 100). It waits for the device's
 * first output line, and the program side opens the -host end. Each read builds a configurer
 * Parameter message, turns it into a device and a parameter through IDeviceService and
 * IParameterService, and reads one value from a provider shared by the class.
 */
using System.Diagnostics;
using FluentAssertions;
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.Services.Device;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GraphicsUtility.Hart.Tests;

/// <summary>Skips when socat, which makes the pty pair, is not installed.</summary>
public sealed class PtyTheoryAttribute : TheoryAttribute
{
    public PtyTheoryAttribute()
    {
        var path = Environment.GetEnvironmentVariable("PATH") ?? "";
        // PATH is split on ':', the Unix separator. The test only checks that a file named socat
        // exists in one of those folders.
        if (!path.Split(':').Any(d => File.Exists(Path.Combine(d, "socat"))))
        {
            Skip = "socat is not installed";
        }
    }
}

/// <summary>A socat pty pair with the HART device stand-in on one end; the program opens the other.</summary>
public sealed class HartDeviceFixture : IDisposable
{
    private readonly List<Process> _processes = [];

    public string Port { get; }

    public HartDeviceFixture()
    {
        // A new Guid per fixture keeps the link names apart.
        var link = Path.Combine(Path.GetTempPath(), $"hart-{Guid.NewGuid():N}");
        Port = link + "-host";
        _processes.Add(Start("socat", $"pty,raw,echo=0,link={link}-dev pty,raw,echo=0,link={Port}"));
        // Waits up to 50 × 50 ms = 2.5 s for socat to create the host link, then carries on
        // regardless.
        for (var i = 0; i < 50 && !File.Exists(Port); i++) Thread.Sleep(50);

        // HartDevice.dll is taken from the test output folder. Its arguments set the values the
        // tests expect to read back.
        var device = Start("dotnet", $"{Path.Combine(AppContext.BaseDirectory, "HartDevice.dll")} --port {link}-dev "
                                     + "--device-id 7,8,9 --pv 3.25 --current 8 --upper 100");
        _processes.Add(device);
        // The device says so once its port is open.
        device.StandardOutput.ReadLineAsync().Wait(TimeSpan.FromSeconds(5)).Should().BeTrue();
    }

    /// <summary>
    /// Standard output is redirected so the fixture can read the device's ready line.
    /// </summary>
    private static Process Start(string file, string arguments) =>
        Process.Start(new ProcessStartInfo(file, arguments) { RedirectStandardOutput = true, RedirectStandardError = true })!;

    public void Dispose()
    {
        foreach (var process in _processes)
        {
            // Only a process that is still running is killed. Each one then gets up to 2 s to
            // exit.
            if (!process.HasExited) process.Kill();
            process.WaitForExit(2000);
        }
    }
}

public class HartReadTests(HartDeviceFixture device) : IClassFixture<HartDeviceFixture>
{
    /// <summary>
    /// Built once and shared by every test in the class, including the three concurrent reads.
    /// </summary>
    private static readonly ServiceProvider Services = BuildServices();

    // The chart program's registration of these modules.
    private static ServiceProvider BuildServices()
    {
        var services = new ServiceCollection();
        services.AddAdditionalServices();
        services.AddSerialConnectionServices();
        services.AddHartProtocolServices();
        return services.BuildServiceProvider();
    }

    // A configurer "Parameter" message for a HART device on a serial port.
    private static string Message(string port, string deviceId, int command, int readParameter, int elementType) => $$$"""
        {"ConfigurerMessageType":0,
         "DeviceMessage":{"CommunicationProtocol":1,"DeviceName":"HART","UserDeviceName":"HART","Id":"{{{Guid.NewGuid()}}}",
           "DeviceConnection":{"ConnectionType":0,"SerialPort":"{{{port}}}","BaudRate":1200,"Parity":1,"DataBits":8,"StopBits":1},
           "ShortAddress":{"PollingAddress":0},
           "LongAddress":{"ManufacturerIdentificationCode":38,"ManufacturerDeviceTypeCode":10,"DeviceIdentificationNumber":[{{{deviceId}}}]}},
         "ParameterDto":{"Id":"{{{Guid.NewGuid()}}}","Name":"P","FullName":"P","ElementType":{{{elementType}}},
           "HartReadCommand":{{{command}}},"ReadParameterMessageDto":{{{readParameter}}}}}
        """;

    /// <summary>
    /// The device and the parameter are both taken from the same message, then the value is read
    /// through the parameter service.
    /// </summary>
    private static Task<GetParameterValueResult> Read(string message)
    {
        var parameterService = Services.GetRequiredService<IParameterService>();
        return parameterService.GetParameterValue(Services.GetRequiredService<IDeviceService>().GetDevice(message),
                                                  parameterService.GetParameter(message));
    }

    // Commands 0 (device id 7,8,9), 1 (PV), 2 (loop current 8 mA, coded as 2) and 15 (upper range value).
    [PtyTheory]
    [InlineData(0, 0, 2, 0x070809)]
    [InlineData(1, 2, 0, 3.25)]
    [InlineData(2, 7, 2, 2)]
    [InlineData(3, 4, 0, 100)]
    public async Task ReadsTheValueTheDeviceServes(int command, int readParameter, int elementType, double expected)
    {
        // "7,8,9" matches the device's --device-id, so the long address fits. For command 0, the
        // bytes 7, 8 and 9 read as the single number 0x070809.
        var result = await Read(Message(device.Port, "7,8,9", command, readParameter, elementType));

        // The error message is used as the reason, so a failure shows what the module reported.
        result.IsOk().Should().BeTrue(result.ErrorMessage);
        result.Value.Should().BeAssignableTo<INumberValue>().Which.GetDouble().Should().Be(expected);
    }

    // Devices on one port are polled at once; each read waits for the port.
    [PtyTheory]
    [InlineData(3)]
    public async Task ReadsOnOnePortWaitForEachOther(int reads)
    {
        // Three reads start together on one port, and each of them has to succeed.
        var results = await Task.WhenAll(Enumerable.Range(0, reads).Select(_ => Read(Message(device.Port, "7,8,9", 1, 2, 0))));

        results.Should().OnlyContain(r => r.IsOk());
    }

    // A device that doesn't answer (another long address), and a port that doesn't exist.
    [PtyTheory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task NoAnswerGivesAnErrorResult(bool missingPort)
    {
        // Id "1,1,1" is not the device's id, so it gets no answer. A path with no port behind it
        // fails too. Both must come back as an error result.
        var result = await Read(Message(missingPort ? "/dev/no-such-port" : device.Port, "1,1,1", 1, 2, 0));

        result.IsError().Should().BeTrue();
    }
}
