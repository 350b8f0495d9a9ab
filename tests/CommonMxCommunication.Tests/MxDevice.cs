// A program image in the MX container layout the library reads, an MX device stand-in serving it
// over Modbus TCP on 127.0.0.1, and the device communication the plug-ins derive (TCP form).
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Helpers;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Modbus.Device;
using ModbusDevice;

namespace CommonMxCommunication.Tests;

/// <summary>
/// Builds an encrypted program file for the MX configuration reader out of a fixed node tree,
/// property table and descriptor table. It also packs byte values into Modbus registers.
/// </summary>
public static class MxImage
{
    /// <summary>
    /// Runs before any test in the assembly: registers code-page encodings so that
    /// `Encoding.GetEncoding` can return them, and fixes the culture to invariant.
    /// </summary>
    [ModuleInitializer]
    public static void Init()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
    }

    /// <summary>Node: property index (0x80 marks a folder), descriptor index, children.</summary>
    public record N(byte Prop, byte Desc, params N[] Children);

    // Properties: 0 folder, 1 time folder (30), 2 date-time 4 bytes, 3 unsigned 2, 4 signed 2,
    // 5 float 4, 6 enum of 2 bits, 7 string 16 (bit 4 of byte 1: writable; byte 2: always one),
    // 8 archive folder (32).
    static readonly uint[] Props = [1, 30, 0x11045, 0x11022, 0x11023, 0x11040, 0x11024, 0x11108, 32];

    static byte[] Mod(int header, params byte[] value) => [(byte)header, .. value];
    /// <summary>
    /// The length is stored in a single byte, so the cast keeps only the low 8 bits of a name's
    /// length.
    /// </summary>
    static byte[] Name(string name) => [129, (byte)name.Length, .. Encoding.ASCII.GetBytes(name)];
    /// <summary>
    /// Five bytes with the register stored low byte first, for example `Reg(202)` gives 0, 4, 3,
    /// 202, 0.
    /// </summary>
    static byte[] Reg(ushort register, int access = 4) => [0, (byte)access, 3, (byte)register, (byte)(register >> 8)];

    /// <summary>
    /// A descriptor's position in this array is the index that a node's `Desc` refers to, for
    /// example `N(5, 6)` points at index 6, the "Temp" entry.
    /// </summary>
    static readonly byte[][] Descriptors =
    [
        [.. Name("Root"), .. Mod(0, 4)], Name("Clock"), Reg(100, 2), Reg(102), Reg(104), Reg(105),
        [.. Name("Temp"), .. Reg(200), .. Mod(6, BitConverter.GetBytes(1.5f))],
        [.. Name("Mode"), .. Reg(202), .. Mod(10, 0, 0)], [.. Name("Name"), .. Reg(210)],
    ];

    public static readonly N Tree = new(0x80, 0, new N(0x81, 1, new N(2, 2), new N(2, 3), new N(3, 4), new N(4, 5)),
        new N(5, 6), new N(6, 7), new N(7, 8), new N(0x88, 0xFF));

    /// <summary>
    /// Each area gets a 2-byte count prefix, so an area holds at most `short.MaxValue` bytes.
    /// </summary>
    static byte[] Area(IEnumerable<byte> data) => [.. BitConverter.GetBytes((short)data.Count()), .. data];
    /// <summary>
    /// Writes 4 bytes in the machine's byte order.
    /// </summary>
    static void Put(byte[] target, int at, int value) => BitConverter.GetBytes(value).CopyTo(target, at);

    /// <summary>The encrypted program file; containerLength overrides the storage container's length.</summary>
    public static byte[] Program(string password = "", int? containerLength = null)
    {
        var nodes = new List<byte>();
        // Writes nodes in pre-order: property, 0, descriptor, then the children, then 0xFF to
        // close the node. A leaf `N(2, 2)` becomes 2, 0, 2, 0xFF.
        void Walk(N n)
        {
            nodes.AddRange([n.Prop, 0, n.Desc]);
            foreach (var child in n.Children) Walk(child);
            nodes.Add(0xFF);
        }
        Walk(Tree);
        var props = Area(Props.SelectMany(BitConverter.GetBytes));
        var nodeArea = Area(nodes);
        // Each descriptor is preceded by its own length byte.
        var descriptors = Area(Descriptors.SelectMany(d => d.Prepend((byte)d.Length)));
        var strings = Area("A\0B\0C\0D\0"u8.ToArray());
        var header = new byte[68];
        header[2] = 1; // storage container version
        // The header records offsets counted from the start of the configuration: at 56, where the
        // node area begins, right after the 68-byte header and the properties.
        Put(header, 56, 68 + props.Length);
        // At 60 is where the strings area begins, after the properties, nodes and descriptors.
        Put(header, 60, 68 + props.Length + nodeArea.Length + descriptors.Length);
        byte[] configuration = [.. header, .. props, .. nodeArea, .. descriptors, .. strings];
        var storage = new byte[40];
        Put(storage, 0, 2);
        // The default length is the 40-byte storage container plus the configuration. Passing
        // `containerLength` writes any other value instead.
        Put(storage, 4, containerLength ?? 40 + configuration.Length);
        var program = new byte[20];
        Put(program, 16, 1);
        program = [.. program, .. storage, .. configuration];
        // Standard CRC-32 (reflected polynomial, initial value all ones) over everything from byte
        // 12 on. It is stored at 8, outside the checked range, so it must be written last but
        // before encrypting.
        Put(program, 8, (int)CrcGenerator.Compute(0xEDB88320u, uint.MaxValue, program.Skip(12).ToArray()));
        return CryptoHelper.Encrypt(program, password);
    }

    /// <summary>Little-endian value bytes into registers, low word first (the protocol's order).</summary>
    public static void Put(Dictionary<ushort, ushort> registers, ushort at, byte[] value)
    {
        // Uses (length + 1) / 2 registers, so an odd byte count leaves the high byte of the last
        // register zero. `[2, 0]` gives one register holding 2.
        for (var i = 0; i < (value.Length + 1) / 2; i++)
            registers[(ushort)(at + i)] = (ushort)(value[2 * i] | (2 * i + 1 < value.Length ? value[2 * i + 1] << 8 : 0));
    }

    /// <summary>
    /// Pads with NUL to `size` bytes, so the default of 32 bytes fills 16 registers.
    /// </summary>
    public static byte[] Text(string text, int size = 32) => Encoding.ASCII.GetBytes(text.PadRight(size, '\0'));
}

/// <summary>An MX device on a free port of 127.0.0.1: identification registers, values and program file.</summary>
public sealed class MxStandIn : IDisposable
{
    /// <summary>
    /// The fixed time written to registers 100–101 as whole seconds since the protocol's base date.
    /// </summary>
    public static readonly DateTime Clock = new(2026, 12, 18, 10, 0, 0);
    /// <summary>
    /// Shared between the server and the tests, so a test can change or inspect registers and files
    /// directly.
    /// </summary>
    public readonly RegisterTable Table = new();
    private readonly TcpServer _server;

    public MxStandIn(string password = "")
    {
        var hr = Table.HoldingRegisters;
        MxImage.Put(hr, 0xF000, MxImage.Text("MX210"));
        MxImage.Put(hr, 0xF010, MxImage.Text("1.0"));
        MxImage.Put(hr, 0xF084, MxImage.Text("12345"));
        MxImage.Put(hr, 0xF030, MxImage.Text("3"));
        MxImage.Put(hr, 100, BitConverter.GetBytes((uint)(Clock - ProtocolDefaultValues.BaseProtocolDate).TotalSeconds));
        // Eight zero bytes clear registers 102 to 105, which the tree's other clock nodes read.
        MxImage.Put(hr, 102, new byte[8]);
        MxImage.Put(hr, 200, BitConverter.GetBytes(2.5f));
        MxImage.Put(hr, 202, [2, 0]);
        MxImage.Put(hr, 210, MxImage.Text("Hi", 16));
        Table.Files[0xFFF0] = MxImage.Program(password);
        // Port 0 lets the server pick a free port, which the communication then takes from
        // `_server.Port`.
        _server = new TcpServer(new ModbusSlave(Table, 1), 0);
        Communication = new TcpMx(_server.Port);
    }

    public TcpMx Communication { get; }

    /// <summary>
    /// `GetModbusMaster` returns an already completed task, so `.Result` does not block. Each call
    /// opens a new connection that is kept until it is released.
    /// </summary>
    public Task<Device> ReadConfiguration(string password = "") =>
        new DeviceModbusConnection(Communication.GetModbusMaster().Result, 1)
            .ReadConfigurationAsync(Communication, password, [], CancellationToken.None);

    public void Dispose()
    {
        // Connections are closed before the server stops.
        Communication.ReleaseModbusMaster();
        _server.Dispose();
    }
}

/// <summary>The TCP device communication of the plug-ins, reduced to what the tests call.</summary>
[System.Runtime.Serialization.DataContract(IsReference = true)]
public class TcpMx(int port) : MxDeviceCommunication(1, "127.0.0.1")
{
    /// <summary>
    /// Every master handed out is kept so that `ReleaseModbusMaster` can dispose all of them.
    /// Access is locked because calls may come from several threads.
    /// </summary>
    private readonly List<ModbusMaster> _masters = [];

    public override Task<ModbusMaster> GetModbusMaster()
    {
        // Each call opens a new TCP connection, with 2000 ms read and write timeouts.
        var master = ModbusIpMaster.CreateIp(new TcpClient("127.0.0.1", port));
        master.Transport.ReadTimeout = master.Transport.WriteTimeout = 2000;
        lock (_masters) _masters.Add(master);
        return Task.FromResult<ModbusMaster>(master);
    }

    public override void ReleaseModbusMaster()
    {
        lock (_masters) _masters.ForEach(m => m.Dispose());
        lock (_masters) _masters.Clear();
    }

    /// <summary>
    /// Opens a new master for every read, which stays in `_masters` until released.
    /// </summary>
    public override async Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) =>
        await ReadModbusParametersValues(await GetModbusMaster(), ModbusAddress, parameters);

    public override ICommunicationSettings GetCommunicationSettings() => throw new NotSupportedException();
    public override Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
    public override Task<Device> RereadDevice(string password, CancellationToken cancellationToken) => throw new NotSupportedException();
    public override Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
    /// <summary>
    /// The copy connects to the same port but starts with no masters of its own.
    /// </summary>
    protected override MxDeviceCommunication CopyBaseCommunication() => new TcpMx(port);
}
