// Jobs of the MX communication plug-ins, found through their MEF export as the configurer finds them:
// 040 finds and scans the MX device stand-in over Modbus TCP (port 502 on 127.0.0.1), 026 finds it over
// Modbus RTU through a socat pty pair; and the address rules of their find/scan view models.
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Reflection;
using CommonMxCommunication.Tests;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;
using FluentAssertions;
using ModbusDevice;
using Xunit;
using RsScan = MxCommunicationRS.ViewModels.ScanNetworkViewModel;
using TcpFind = MxCommunicationTcp.ViewModels.FindDeviceViewModel;
using TcpScan = MxCommunicationTcp.ViewModels.ScanNetworkViewModel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MxCommunication.Tests;

public class MxCommunicationTests
{
    /// <summary>
    /// Builds a MEF container over type T alone and returns its one ICommunication export; Single
    /// throws if T exports none or several.
    /// </summary>
    static ICommunication Compose<T>()
    {
        using var container = new CompositionContainer(new TypeCatalog(typeof(T)));
        return container.GetExportedValues<ICommunication>().Single();
    }

    static async Task ShouldBeTheStandIn(Device device, MxStandIn mx)
    {
        device.DeviceName.Should().Be("MX210");
        MxImage.Put(mx.Table.HoldingRegisters, 200, BitConverter.GetBytes(7.25f));
        (await device.ReadAllParameters()).FailedParameters.Should().BeEmpty();
        device.RootParameterCatalogue.Parameters.Select(p => p.Value).Should().Equal(7.25m, device.RootParameterCatalogue.Parameters[1].Value, "Hi");
    }

    [Fact]
    public async Task Tcp_FindDeviceAsync_FindsTheDeviceAtTheEnteredAddressAndReadsIt()
    {
        using var mx = new MxStandIn();
        using var port502 = new TcpServer(new ModbusSlave(mx.Table, 1), 502);
        _ = new TcpFind { IpAddressString = "127.0.0.1" }; // the find view saves the address the plug-in starts with
        var tcp = Compose<MxCommunicationTcp.MainCommunication>();

        var device = await tcp.FindDeviceAsync(tcp.Channels.FirstOrDefault(), "", CancellationToken.None);

        device.DeviceCommunication.Address.Should().Be("127.0.0.1");
        await ShouldBeTheStandIn(device, mx);
    }

    [Fact]
    public async Task Tcp_ScanNetworkAsync_ReportsTheDevicesOfTheRange()
    {
        using var mx = new MxStandIn();
        using var port502 = new TcpServer(new ModbusSlave(mx.Table, 1), 502);
        _ = new TcpScan { IpAddressStartString = "127.0.0.1", IpAddressEndString = "127.0.0.3" };
        var tcp = Compose<MxCommunicationTcp.MainCommunication>();
        var reported = new List<Device>();

        // SyncProgress reports inline, so reported is complete when the await returns and must
        // equal found, in the same order.
        var found = await tcp.ScanNetworkAsync(null, "", new SyncProgress(p => reported.Add(p.Device)), CancellationToken.None);

        found.Should().ContainSingle().Which.DeviceName.Should().Be("MX210");
        reported.Should().Equal(found);
    }

    [PtyFact]
    public async Task Rs_FindDeviceAsync_FindsTheDeviceAtItsAddressOnTheSerialChannel()
    {
        var directory = Directory.CreateTempSubdirectory("mxrs").FullName;
        string program = Path.Combine(directory, "program"), devicePort = Path.Combine(directory, "device");
        using var socat = Process.Start("socat", $"pty,raw,echo=0,link={devicePort} pty,raw,echo=0,link={program}");
        try
        {
            for (var i = 0; i < 50 && !(File.Exists(devicePort) && File.Exists(program)); i++)
                Thread.Sleep(100);
            using var mx = new MxStandIn();
            using var rtu = new RtuServer(new ModbusSlave(mx.Table, 5), devicePort, 9600);
            var rs = (MxCommunicationRS.Communications.MainCommunication)Compose<MxCommunicationRS.Communications.MainCommunication>();
            // The channels come from the system's serial ports (COM ports); a pty is not one of them.
            var channel = (SerialPortChannel)Activator.CreateInstance(typeof(SerialPortChannel), BindingFlags.NonPublic | BindingFlags.Instance,
                null, [program, program, program, (byte)255], null)!;
            // Address 5 matches the slave, so this find succeeds.
            rs.Address = 5;

            var device = await rs.FindDeviceAsync(channel, "", CancellationToken.None);

            // The settings must carry the slave address as text, the pty path as the port, and the
            // baud rate.
            device.DeviceCommunication.GetCommunicationSettings().Should().BeEquivalentTo(new { Address = "5", Port = program, BaudRate = 9600 });
            await ShouldBeTheStandIn(device, mx);
            // No unit answers at 6, so the find must return null.
            rs.Address = 6;
            (await rs.FindDeviceAsync(channel, "", CancellationToken.None)).Should().BeNull();
        }
        finally
        {
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(directory, true);
        }
    }

    [Theory]
    [InlineData("10.0.0.1", "")]
    [InlineData("10.0.0.300", "IpValueError")]
    [InlineData("host", "IpValueError")]
    public void TcpFind_AcceptsOnlyAnIpAddress(string text, string error)
    {
        var find = new TcpFind { IpAddressString = text };
        find.Error.Should().Be(Resources.ResourceManager.GetString(error) ?? "");
        // A valid text must also parse back to the same address.
        if (error == "") find.IpAddress.ToString().Should().Be(text);
    }

    [Theory]
    [InlineData("10.0.0.1", "10.0.0.9", "", "")]
    [InlineData("10.0.0.9", "10.0.0.1", "IpEndSmaller", "IpStartBigger")]
    [InlineData("10.0.0.1", "10.0.0.x", "IpValueError", "")]
    public void TcpScan_NeedsTwoAddressesInOrder(string start, string end, string errorAfterEnd, string errorAfterStart)
    {
        var scan = new TcpScan { IpAddressStartString = "10.0.0.5", IpAddressEndString = "10.0.0.5" };
        scan.IpAddressEndString = end;
        scan.Error.Should().Be(Resources.ResourceManager.GetString(errorAfterEnd) ?? "");
        scan.IpAddressStartString = start;
        scan["IpAddressStartString"].Should().Be(Resources.ResourceManager.GetString(errorAfterStart) ?? "");
    }

    [Theory]
    [InlineData("AddressEnd", "20", "AddressStart", "10", "AddressStart", "", 10, 20)]
    [InlineData("AddressEnd", "20", "AddressStart", "30", "AddressStart", "ConfigurationProtocol_RS_AddressMinGreaterThenMaxError", 30, 20)]
    [InlineData("AddressStart", "30", "AddressEnd", "20", "AddressEnd", "ConfigurationProtocol_RS_AddressMaxLesserThenMinError", 30, 20)]
    [InlineData("AddressEnd", "", "AddressStart", "100", "AddressStart", "", 100, 247)]
    [InlineData("AddressStart", "", "AddressEnd", "100", "AddressEnd", "", 1, 100)]
    [InlineData("AddressEnd", "20", "AddressStart", "0", "AddressStart", "", 1, 20)]
    [InlineData("AddressStart", "5", "AddressEnd", "248", "AddressEnd", "", 5, 247)]
    public void RsScan_KeepsAnAddressRangeOf1To247InOrder(string first, string firstValue, string second, string secondValue,
        string field, string error, int start, int end)
    {
        // The scan view writes straight into the plug-in's AddressStart and AddressEnd, which the
        // final check reads.
        var rs = new MxCommunicationRS.Communications.MainCommunication();
        var scan = new RsScan(rs);
        // Properties are set by name in the row's order, because each check depends on which value
        // comes second.
        typeof(RsScan).GetProperty(first)!.SetValue(scan, firstValue);
        typeof(RsScan).GetProperty(second)!.SetValue(scan, secondValue);

        // An empty end becomes 247 and an empty start 1; 0 is raised to 1 and 248 lowered to 247.
        // An inverted pair such as 30 and 20 is still stored, and the field set second reports the
        // error.
        scan[field].Should().Be(Resources.ResourceManager.GetString(error) ?? "");
        (rs.AddressStart, rs.AddressEnd).Should().Be((start, end));
    }

    /// <summary>
    /// Unlike Progress&lt;T&gt;, which posts reports to a captured context or the thread pool, this
    /// runs the handler on the reporting thread at once.
    /// </summary>
    sealed class SyncProgress(Action<ScanNetworkAsyncProgress> report) : IProgress<ScanNetworkAsyncProgress>
    {
        public void Report(ScanNetworkAsyncProgress value) => report(value);
    }
}

/// <summary>A test that needs a pty pair: skipped when socat is absent.</summary>
public sealed class PtyFactAttribute : FactAttribute
{
    public PtyFactAttribute()
    {
        // Looks for socat in each PATH directory, split on ':' as on Unix.
        if (!(Environment.GetEnvironmentVariable("PATH") ?? "").Split(':').Any(d => File.Exists(Path.Combine(d, "socat"))))
            Skip = "socat is absent";
    }
}
