/*
 * Tests how the serial connection service shares one port. Devices with the same settings get one
 * connection object, and a second OpenAsync waits until the holder calls Close. A failed open must
 * also release the port, so later opens don't wait forever. The first test uses a socat pty pair
 * and simply returns where socat is absent.
 */
using System.Diagnostics;
using System.IO.Ports;
using FluentAssertions;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;
using GraphicsUtility.SerialConnection.Extensions;
using GraphicsUtility.SerialConnection.Services;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GraphicsUtility.Services.Tests;

public class SerialConnectionTests
{
    [Fact]
    public async Task Devices_on_one_port_share_it_one_at_a_time()
    {
        if (!File.Exists("/usr/bin/socat"))
            return; // needs a socat pty pair
        var dir = Directory.CreateTempSubdirectory().FullName;
        string program = Path.Combine(dir, "program"), device = Path.Combine(dir, "device");
        using var socat = Process.Start("socat", $"pty,raw,echo=0,link={program} pty,raw,echo=0,link={device}");
        try
        {
            // Polls up to 50 times at 50 ms for socat's two links to appear.
            for (var i = 0; i < 50 && !(File.Exists(program) && File.Exists(device)); i++)
                await Task.Delay(50);
            var services = new ServiceCollection();
            services.AddSerialConnectionServices();
            using var provider = services.BuildServiceProvider();
            var connectionService = provider.GetRequiredService<ISerialConnectionService>();
            var settings = new SerialDeviceConnectionSettings("1") { SerialPort = program, BaudRate = 9600, DataBits = 8, StopBits = StopBits.One };
            var first = connectionService.GetSerialPortConnection(new DeviceModel(Guid.NewGuid(), "A", "A") { DeviceConnectionSettings = settings });
            var second = connectionService.GetSerialPortConnection(new DeviceModel(Guid.NewGuid(), "B", "B") { DeviceConnectionSettings = settings });
            // Both devices use identical settings, so the service must hand back one shared
            // connection.
            second.Should().BeSameAs(first);

            using var devicePort = new SerialPort(device, 9600, Parity.None, 8, StopBits.One) { ReadTimeout = 2000 };
            devicePort.Open();
            await first.OpenAsync();
            // Runs on the thread pool so the second open can block while the test keeps driving
            // the first.
            var waiting = Task.Run(second.OpenAsync);
            // Bytes written through the open port arrive at the device end, proving the first
            // holder really has the port.
            first.SerialPort.Write(new byte[] { 0x01, 0x03 }, 0, 2);
            devicePort.ReadByte().Should().Be(0x01);
            // After 200 ms the second open must still be waiting for the port.
            await Task.Delay(200);
            waiting.IsCompleted.Should().BeFalse("the port is held until Close");

            first.Close();
            // Close passes the port to the waiting open; the two-second bound makes a hang fail
            // instead of stalling the run.
            await waiting.WaitAsync(TimeSpan.FromSeconds(2));
            second.SerialPort.IsOpen.Should().BeTrue();
            second.Close();
        }
        finally
        {
            socat!.Kill();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public async Task A_port_that_fails_to_open_is_free_for_the_next_try()
    {
        var services = new ServiceCollection();
        services.AddSerialConnectionServices();
        using var provider = services.BuildServiceProvider();
        var settings = new SerialDeviceConnectionSettings("1") { SerialPort = "/tmp/no-such-port", BaudRate = 9600, DataBits = 8, StopBits = StopBits.One };
        var connection = provider.GetRequiredService<ISerialConnectionService>()
            .GetSerialPortConnection(new DeviceModel(Guid.NewGuid(), "A", "A") { DeviceConnectionSettings = settings });

        // The path does not exist, so the first open throws.
        await FluentActions.Awaiting(connection.OpenAsync).Should().ThrowAsync<Exception>();
        // The retry must finish within two seconds, faulting because the port is still missing; a
        // hang would mean the failed open kept the port.
        var retry = Task.Run(connection.OpenAsync);
        (await Task.WhenAny(retry, Task.Delay(2000))).Should().BeSameAs(retry, "the failed open released the port");
        retry.IsFaulted.Should().BeTrue();
    }
}
