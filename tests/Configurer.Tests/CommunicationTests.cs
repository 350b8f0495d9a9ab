/*
 * Checks the communication manager: the allowed ranges of COM and TCP reply timeouts, the shared
 * pool of TCP and serial connections, and how numeric values compare. The pool counts its users.
 * Getting the same endpoint again returns the same object, and only the release that matches the
 * last get closes the transport. The TCP tests use a loopback listener on a port the system picks.
 * The serial test needs socat for a linked pair of pseudo-terminals.
 */
using System.Diagnostics;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using CommunicationManager;
using FluentAssertions;
using PluginsCommonAccessLibrary.BaseValueTypes;
using Xunit;

namespace Configurer.Tests;

public class CommunicationTests
{
    /// <summary>
    /// Bounds are inclusive: 1500 to 10000 ms for COM and 150 to 10000 ms for TCP, and the error
    /// text is empty when the value is valid.
    /// </summary>
    [Theory]
    [InlineData(false, 1499, false)]
    [InlineData(false, 1500, true)]
    [InlineData(false, 10000, true)]
    [InlineData(false, 10001, false)]
    [InlineData(true, 149, false)]
    [InlineData(true, 150, true)]
    public void Connection_timeouts_are_checked_against_their_range(bool tcp, int value, bool valid)
    {
        // dynamic lets one body check both timeout types through the same member names.
        dynamic timeout = tcp ? new TcpConnectionTimeout() : new ComConnectionTimeout();
        timeout.Value = value;
        ((bool)timeout.IsValid).Should().Be(valid);
        ((string)timeout.Error).Should().Be(valid ? "" : $"Время ожидания ответа должно быть от {(tcp ? 150 : 1500)} до 10000 мс");
    }

    [Fact]
    public async Task Pool_shares_one_tcp_connection_and_closes_it_on_the_last_release()
    {
        // Port 0 lets the system pick a free port, which is read back from the local endpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        try
        {
            var first = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, port: port);
            var second = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, port: port);
            second.Should().BeSameAs(first);
            using var server = await listener.AcceptTcpClientAsync();
            // A short wait followed by no pending connection shows the second get opened no new
            // socket.
            await Task.Delay(100);
            listener.Pending().Should().BeFalse();

            CommunicationPool.ReleaseConnection(first);
            first.Transport.Connected.Should().BeTrue();
            CommunicationPool.ReleaseConnection(second);
            server.ReceiveTimeout = 2000;
            // Reading zero bytes on the server side means the pool closed the client. The receive
            // timeout keeps a failure from hanging the test.
            server.GetStream().Read(new byte[1], 0, 1).Should().Be(0);

            // The closed entry is gone, so the next get connects anew.
            var third = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, port);
            third.Should().NotBeSameAs(first);
            CommunicationPool.ReleaseConnection(third);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task Pool_forgets_a_tcp_connection_that_failed()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping at once leaves a port where a connect attempt fails.
        listener.Stop();
        await FluentActions.Awaiting(() => CommunicationPool.GetTcpConnection(IPAddress.Loopback, port))
            .Should().ThrowAsync<SocketException>();

        // Success on the same port shows the failed connection was not kept in the pool.
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        try
        {
            var connection = await CommunicationPool.GetTcpConnection(IPAddress.Loopback, port);
            connection.Transport.Connected.Should().BeTrue();
            CommunicationPool.ReleaseConnection(connection);
        }
        finally
        {
            listener.Stop();
        }
    }

    [Fact]
    public async Task Pool_shares_one_serial_port_and_closes_it_on_the_last_release()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        Process socat;
        try
        {
            // socat links two pseudo-terminals: a for the pool and b for the device end.
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/a pty,raw,echo=0,link={dir}/b") { RedirectStandardError = true })!;
        }
        catch (System.ComponentModel.Win32Exception)
        {
            return; // socat is not installed: no pty pair to test on
        }
        try
        {
            // Waits at most 50 times 50 ms for both links to appear.
            for (var i = 0; i < 50 && !(File.Exists($"{dir}/a") && File.Exists($"{dir}/b")); i++)
                await Task.Delay(50);
            using var device = new SerialPort($"{dir}/b", 9600) { ReadTimeout = 2000 };
            device.Open();

            var first = CommunicationPool.GetSerialPortConnection($"{dir}/a", 9600, Parity.None, 8, StopBits.One);
            var second = CommunicationPool.GetSerialPortConnection($"{dir}/a", 9600, Parity.None, 8, StopBits.One);
            second.Should().BeSameAs(first);
            first.Transport.Write([0x11, 0x22], 0, 2);
            device.ReadByte().Should().Be(0x11);

            CommunicationPool.ReleaseConnection(first);
            second.IsOpen.Should().BeTrue();
            CommunicationPool.ReleaseConnection(second);
            second.IsOpen.Should().BeFalse();
        }
        finally
        {
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void Numeric_values_compare_by_their_value()
    {
        // Sort uses the values' own comparison, and CompareTo also accepts a plain int.
        var values = new List<NumericValue<int>> { new(3), new(1), new(2) };
        values.Sort();
        values.Select(v => v.ModelTypeValue).Should().Equal(1, 2, 3);
        new NumericValue<int>(2).CompareTo(2).Should().Be(0);
    }
}
