/*
 * Builds devices from `.owencfg` configuration files and checks the parameters, validators,
 * register map and services made from them. It then talks to a Modbus RTU slave and a Jalmenex
 * device process over pseudo-terminal pairs, checks online, conflict and identity handling, and
 * checks how read and write failures are reported. The tests marked `PtyFact` and `PtyTheory` are
 * skipped without socat. Two in-file subclasses expose protected read and write loops so that
 * failures can be injected without any port.
 */
using System.IO.Ports;
using System.Runtime.CompilerServices;
using CommonFileConfigurationCommunication.Communications;
using CommonFileConfigurationCommunication.Communications.JalmenexConverters;
using CommonFileConfigurationCommunication.Factories;
using CommonFileConfigurationCommunication.Services;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using FluentAssertions;
using Jalmenex.Common.ModbusConfigurations.Communications;
using Jalmenex.CommonConfiguration;
using Jalmenex.CommonConfiguration.Communications;
using Jalmenex.CommonConfiguration.Communications.JalmenexDataType;
using ModbusDevice;
using OwenioNet.Types;
using Xunit;

namespace CommonFileConfiguration.Tests;

public class FileConfiguredDeviceTests
{
    /// <summary>
    /// Both files are looked up under the test output directory, so they must be copied to `Data`
    /// beside the assembly.
    /// </summary>
    private static readonly string ModbusFile = Path.Combine(AppContext.BaseDirectory, "Data", "modbus-device.owencfg");
    private static readonly string JalmenexFile = Path.Combine(AppContext.BaseDirectory, "Data", "jalmenex-device.owencfg");

    // Type (online check) 110, Serial (conflict check) 70000, Setpoint 20.25, Mode 2, coils Run on, Alarm off.
    private static readonly string[] ModbusTable = ["hr:0=110", "hr:1=i32:70000", "hr:10=f32:20.25", "hr:12=2", "coil:3=1", "coil:4=0"];

    /// <summary>
    /// Slave address "1" at 9600 baud, 8N1, on the given port path. Any problems found while
    /// building are added to `statuses`, or to a throwaway list if none is passed.
    /// </summary>
    private static Device ModbusDevice(string port, List<AdditionalStatus>? statuses = null) =>
        DeviceFactory.CreateDevice(ConfigurationReader.ReadConfiguration(ModbusFile),
            new SerialPortDeviceCommunicationSettings("1", 9600, Parity.None, 8, StopBits.One, port), statuses ?? [], "Tests");

    /// <summary>
    /// `Single` throws if the name is missing or appears twice, so a renamed parameter fails the
    /// test at this point.
    /// </summary>
    private static Parameter P(Device device, string name) => device.AllDeviceParameters.Single(p => p.Name == name);

    /// <summary>
    /// The output depends on the current culture, which is fixed to invariant for this assembly so
    /// that 20.25 prints with a dot.
    /// </summary>
    private static string Show(Device device) => string.Join(" ", device.AllDeviceParameters.Select(p => $"{p.Name}={p.Value}"));

    [Fact]
    public void Configuration_file_is_built_into_a_device_with_its_parameters_validators_and_services()
    {
        ConfigurationReader.ReadMetaData(ModbusFile, out Guid id, out var name, out var version, out var date);
        (id.ToString(), name, version, date).Should().Be(("00000000-0000-4000-8000-000000000001", "MB-T", "1.0", "2026-12-18"));
        var statuses = new List<AdditionalStatus>();

        // The port name is never opened here: building the device does not touch the serial port.
        var device = ModbusDevice("unused", statuses);

        statuses.Should().BeEmpty();
        device.DeviceName.Should().Be("MB-T");
        device.DeviceCommunication.Should().BeOfType<DeviceModbusSerialCommunication>().Which.AdditionalInfo.Should().Be("Tests");
        device.RootParameterCatalogue.SubCatalogues.Select(c => c.Name).Should().Equal("Device", "Settings");
        // Nothing has been read yet, so each value is the file's default, such as 12.5 for
        // Setpoint, rather than the 20.25 in `ModbusTable`.
        device.AllDeviceParameters.Select(p => $"{p.Parent.Name}.{p.Name}:{p.AccessRights}:{p.Value}").Should().Equal(
            "Device.Type:Read:110", "Device.Serial:Read:70000", "Settings.Setpoint:ReadWrite:12.5",
            "Settings.Mode:ReadWrite:0", "Settings.Run:ReadWrite:0", "Settings.Alarm:Read:0");
        // The register map: the coil with a write command is writable, the one without is not.
        device.DeviceCommunication.GetService<IProtocolInfoService>()!.CreateCommunicationTable(device.AllDeviceParameters).Rows
            .Cast<System.Data.DataRow>().Select(r => string.Join("/", r.ItemArray.Skip(2))).Should().Equal(
                "0/0x0/1/ReadHoldingRegisters/-/Signed", "1/0x1/2/ReadHoldingRegisters/-/Signed",
                "10/0xA/2/ReadHoldingRegisters/WriteMultipleRegisters/Float", "12/0xC/1/ReadHoldingRegisters/WriteSingleRegister/Signed",
                "3/0x3/1/ReadCoils/WriteSingleCoil/Unsigned", "4/0x4/1/ReadCoils/-/Unsigned");
        // The file's range validators: 0..100 for Setpoint, 0..3 for Mode.
        P(device, "Setpoint").Attributes.Select(a => $"{a.Name}={a.Value}").Should().Equal(
            "Значение по умолчанию=12.5", "Минимальное значение=0", "Максимальное значение=100", "Единица измерения=°C");
        // 100.5 is above the maximum of 100, so the value is flagged as an error.
        P(device, "Setpoint").Value = 100.5m;
        P(device, "Setpoint").IsValueError.Should().BeTrue();
        // 3 is the upper end of the 0..3 range and is accepted, which shows the bound is
        // inclusive.
        P(device, "Mode").Value = 3L;
        P(device, "Mode").IsValueError.Should().BeFalse();
        // The keys are compared in any order. The two check services appear because the file names
        // a Type parameter for the online check and a Serial parameter for the conflict check.
        device.DeviceCommunication.GetServices().Keys.Should().BeEquivalentTo(
            "IProtocolInfoService", "IReadWriteService", nameof(OnlineCheckService), nameof(ConflictCheckService));
        device.DeviceCommunication.GetService<OnlineCheckService>()!.OnlineCheckParameters.Select(p => p.Name).Should().Equal("Type");
        device.DeviceCommunication.GetService<ConflictCheckService>()!.ConflictCheckParameters.Select(p => p.Name).Should().Equal("Serial");
    }

    [PtyFact]
    public async Task Modbus_serial_communication_reads_and_writes_the_file_parameters()
    {
        using var pty = new PtyPair();
        var table = RegisterTable.Parse(ModbusTable);
        // The slave listens on the `Device` end of the pair and the device under test opens the
        // `Program` end, both at 9600 baud with slave address 1.
        using var server = new RtuServer(new ModbusSlave(table, 1), pty.Device, 9600);
        var device = ModbusDevice(pty.Program);

        var read = await device.DeviceCommunication.UpdateParameters(device.AllDeviceParameters);

        read.Status.Should().Be(ReadWriteStatus.Success);
        Show(device).Should().Be("Type=110 Serial=70000 Setpoint=20.25 Mode=2 Run=1 Alarm=0");
        P(device, "Setpoint").Value = 42.5m;
        P(device, "Mode").Value = 3L;
        P(device, "Run").Value = 0UL;
        // Only parameters changed since the read are written, so Type, Serial and Alarm are not
        // sent.
        var written = await device.DeviceCommunication.WriteParameters(device.AllDeviceParameters.Where(p => p.IsChanged).ToList());
        written.Status.Should().Be(ReadWriteStatus.Success);
        (table.HoldingRegisters[10], table.HoldingRegisters[11], table.HoldingRegisters[12], table.Coils[3]).Should().Be(((ushort)0x422A, (ushort)0, (ushort)3, false));
    }

    [PtyTheory]
    [InlineData("hr:0=110 hr:1=i32:70000", DeviceOnlineStatus.Online)]
    [InlineData("hr:0=111 hr:1=i32:70000", DeviceOnlineStatus.Offline)]
    [InlineData("hr:0=110 hr:1=i32:70001", DeviceOnlineStatus.Conflict)]
    [InlineData("hr:0=110", DeviceOnlineStatus.Offline)]
    [InlineData(null, DeviceOnlineStatus.Offline)]
    public async Task Online_check_matches_the_check_parameters_and_conflict_check_the_identity_ones(string? table, DeviceOnlineStatus expected)
    {
        using var pty = new PtyPair();
        // A null table starts no slave, so nothing answers on the pty.
        using var server = table == null ? null : new RtuServer(new ModbusSlave(RegisterTable.Parse(table.Split(' ')), 1), pty.Device, 9600);
        // The Type must read 110 to be online, and a Serial differing from the one in the file
        // gives Conflict. A missing Serial register, or no slave at all, gives Offline.
        var device = ModbusDevice(pty.Program);

        (await device.DeviceCommunication.CheckIsOnline()).Should().Be(expected);
        // The identity hash is made of the values read, so another serial number gives another hash.
        device.DeviceCommunication.IdentityHash.Should().Be(expected switch { DeviceOnlineStatus.Online => "1412", DeviceOnlineStatus.Conflict => "1469", _ => null });
    }

    [PtyFact]
    public async Task Jalmenex_communication_reads_the_file_parameters_from_the_device()
    {
        using var pty = new PtyPair();
        pty.StartJalmenexDevice();
        var statuses = new List<AdditionalStatus>();
        // The Jalmenex settings use address "16" with eight-symbol addresses, which matches how
        // `StartJalmenexDevice` launches the device.
        var device = DeviceFactory.CreateDevice(ConfigurationReader.ReadConfiguration(JalmenexFile), new JalmenexSerialPortDeviceCommunicationSettings(
            "16", 9600, Parity.None, 8, StopBits.One, pty.Program, AddressLengthType.EightSymbolsAddress), statuses);
        statuses.Should().BeEmpty();
        device.DeviceCommunication.GetServices().Keys.Should().BeEquivalentTo(
            "IReadWriteService", "IInfoService", "IFirmwareUpdateService", nameof(OnlineCheckService));

        (await device.DeviceCommunication.CheckIsOnline()).Should().Be(DeviceOnlineStatus.Online);
        (await device.DeviceCommunication.CheckIsAutoDetected()).Should().Be(DeviceOnlineStatus.Detected);
        var read = await device.DeviceCommunication.UpdateParameters(device.AllDeviceParameters);

        read.Status.Should().Be(ReadWriteStatus.Success);
        Show(device).Should().Be("DEV=JLX-100 PV=23.5 CNT=-1234 R.S=True");
        // Lookup by communication parameters returns the same parameter instance, not a copy with
        // equal values.
        device.GetParameterByCommunication(P(device, "PV").CommunicationParameters).Should().BeSameAs(P(device, "PV"));
        (await device.DeviceCommunication.GetService<IInfoService>()!.GetDeviceInfo()).MainInfo.Should().Equal(Tuple.Create("DEV", "JLX-100", ""));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task A_disconnect_fails_every_parameter_not_yet_done_once(bool write)
    {
        // A throws a timeout, B an I/O error, and C succeeds with the value 1.
        var parameters = new[] { ("A", (Exception?)new TimeoutException()), ("B", new IOException()), ("C", null) }
            .Select(x => new Parameter(x.Item1, AccessRights.ReadWrite, ElementType.Signed, [], [], new FakeCommunication(x.Item1, x.Item2), 0L, null)).ToList();
        var communication = new TestModbusCommunication();

        // Each run goes through the protected Modbus loop with a null master, which works only
        // because `FakeCommunication` never uses the master.
        var result = write ? await communication.Write(parameters) : await communication.Update(parameters);

        result.Status.Should().Be(ReadWriteStatus.Fail);
        // C raises nothing, yet it is still listed as failed along with A and B.
        result.FailedParameters.Select(p => p.Name).Should().Equal("A", "B", "C");
        result.Message.Should().Be(string.Format(write ? FenleLix.Localization.Properties.Resources.WriteParamsDisconnectError
            : FenleLix.Localization.Properties.Resources.ReadParamsDisconnectError, FenleLix.Brand.Properties.Resources.AppTitleMessage));
    }

    [Fact]
    public async Task Jalmenex_write_reports_an_unknown_error_as_unknown()
    {
        // The value is a string that `IntConverter` cannot write as a number.
        var parameter = new Parameter("CNT", AccessRights.ReadWrite, ElementType.Int, [], [],
            new JalmenexParameterCommunication(new JalmenexCommunication { HashName = "CNT", JalmenexDataType = new I(2) }, new IntConverter(2)), "not a number", null);

        var result = await new TestJalmenexCommunication().Write([parameter]);

        result.Status.Should().Be(ReadWriteStatus.Fail);
        result.Message.Should().Be(string.Format(FenleLix.Localization.Properties.Resources.WriteUnknownError, FenleLix.Brand.Properties.Resources.AppTitleMessage));
    }

    /// <summary>
    /// Runs once when the assembly loads, before any test, so every thread formats and parses
    /// numbers with invariant rules.
    /// </summary>
    [ModuleInitializer]
    internal static void InvariantCulture() => System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// Both overrides ignore the master and the slave address. With no error they succeed, and a
    /// read returns 1L.
    /// </summary>
    private sealed class FakeCommunication(string name, Exception? error) : ModbusParameterCommunication(name, name, 1, 1, 0, null)
    {
        public override string ReadFunctionName => "";
        public override string WriteFunctionName => "";
        /// <summary>
        /// A null error gives a completed write. Otherwise the task faults with the given exception
        /// rather than throwing synchronously.
        /// </summary>
        public override Task WriteData(Modbus.Device.ModbusMaster master, byte slaveAddress, object value) => error == null ? Task.CompletedTask : Task.FromException(error);
        public override Task<object> ReadData(Modbus.Device.ModbusMaster master, byte slaveAddress, object oldValue) => error == null ? Task.FromResult<object>(1L) : Task.FromException<object>(error);
    }

    /// <summary>
    /// Wraps the protected Modbus read and write loops. The other abstract members throw because
    /// these tests never call them.
    /// </summary>
    private sealed class TestModbusCommunication() : DeviceModbusCommunication("1", 1, "1", "", new Dictionary<string, IDeviceService>())
    {
        public Task<ReadWriteResult> Update(IEnumerable<Parameter> parameters) => UpdateModbusParameters(null!, 1, parameters);
        public Task<ReadWriteResult> Write(IEnumerable<Parameter> parameters) => WriteModbusParameters(null!, 1, parameters);
        public override ICommunicationSettings GetCommunicationSettings() => throw new NotSupportedException();
        public override Task<DeviceOnlineStatus> CheckIsOnline() => throw new NotSupportedException();
        public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public override Task<Device> RereadDevice(string password, CancellationToken cancellationToken) => throw new NotSupportedException();
    }

    /// <summary>
    /// The port name "unused" is never opened by the write this test makes.
    /// </summary>
    private sealed class TestJalmenexCommunication() : DeviceJalmenexCommunication(new JalmenexSerialPortDeviceCommunicationSettings(
        "16", 9600, Parity.None, 8, StopBits.One, "unused", AddressLengthType.EightSymbolsAddress), "1", "", null)
    {
        public Task<ReadWriteResult> Write(IEnumerable<Parameter> parameters) => WriteJalmenexParameters(parameters);
    }
}
