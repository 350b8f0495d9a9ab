// Jobs of the MX device library: the device program (decryption, CRC, containers) built into a
// configurer Device, the value converters, and the Modbus side (configuration read, parameter
// values, time and password services) against the device stand-in over TCP.
using System.Globalization;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using CommonMxCommunication.Communications;
using CommonMxCommunication.Converters;
using CommonMxCommunication.DeviceStructs;
using CommonMxCommunication.Helpers;
using CommonMxCommunication.Interfaces;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DeviceInfoClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.ValueTypes;
using FenleLix.Localization.Properties;
using FluentAssertions;
using Xunit;

namespace CommonMxCommunication.Tests;

public class MxDeviceTests
{
    /// <summary>
    /// Matching keys round-trip, including two empty keys. A different key, or the right key with
    /// one ciphertext bit flipped, must throw CryptographicException instead of returning data.
    /// </summary>
    [Theory]
    [InlineData("secret", "secret", false, true)]
    [InlineData("", "", false, true)]
    [InlineData("secret", "other", false, false)]
    [InlineData("secret", "secret", true, false)]
    public void CryptoHelper_RoundTripsAndRejectsWrongKeyOrDamage(string key, string decryptKey, bool damage, bool ok)
    {
        var data = Encoding.ASCII.GetBytes("configuration of the device");
        var cipher = CryptoHelper.Encrypt(data, key);
        // Flips the lowest bit of byte 3 and keeps the length, yet decryption with the right key
        // is still expected to throw.
        if (damage) cipher[3] ^= 1;
        // Kept as a delegate so the same call serves both the value check and the exception check.
        var decrypt = () => CryptoHelper.Decrypt(cipher, decryptKey);
        if (ok) decrypt().Should().Equal(data);
        else decrypt.Should().Throw<CryptographicException>();
    }

    [Fact]
    public void DeviceSerializerAndConstructor_BuildTheDeviceTree()
    {
        var statuses = new List<AdditionalStatus>();
        // The serializer and the constructor share one statuses list, and the last check expects
        // neither of them to add an entry for this program.
        var mx = new DeviceSerializer(MxImage.Program("secret"), "3", statuses).ReadConfiguration("secret");
        var communication = new TcpMx(1);
        // Building the device also sets the session password on the communication, which is
        // checked below.
        var device = new DeviceConstructor().ConstructDevice(mx, communication, statuses, "secret");

        var root = device.RootParameterCatalogue;
        root.Name.Should().Be("Root");
        root.AccessRights.Should().Be(AccessRights.ReadWrite);
        // Sub-catalogues keep the order Clock then 1, and the three root parameters keep their own
        // order.
        root.SubCatalogues.Select(c => c.Name).Should().Equal("Clock", "1");
        root.SubCatalogues[0].Parameters.Select(p => p.ParameterType).Should()
            .Equal(ElementType.CfgDateTime, ElementType.CfgDateTime, ElementType.CfgUInt, ElementType.CfgInt);
        root.SubCatalogues[0].Parameters[0].AccessRights.Should().Be(AccessRights.Read);
        root.Parameters.Select(p => p.Name).Should().Equal("Temp", "Mode", "Name");
        root.Parameters.Select(p => p.ParameterType).Should().Equal(ElementType.CfgFloat, ElementType.CfgEnum, ElementType.CfgString);
        root.Parameters[0].Value.Should().Be(1.5m);
        ((EnumValue)root.Parameters[1].Value).ElementPossibleValues.Select(e => e.Title).Should().Equal("A", "B", "C", "D");
        // Temp is tied to Id 23 and a two-word value at holding register 200, the register the
        // fresh-read test writes a new float to.
        var temp = (ParameterCommunication)root.Parameters[0].CommunicationParameters;
        (temp.Id, temp.ModbusRegistry, temp.WordsLength).Should().Be((23, (ushort?)200, (ushort)2));
        communication.GetService<IPasswordService>().CurrentSessionPassword.Should().Be("secret");
        statuses.Should().BeEmpty();
    }

    /// <summary>
    /// A container length of zero and one of 100000 bytes, which the program cannot hold, are both
    /// refused with ArgumentException.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(100000)]
    public void DeviceSerializer_RejectsContainerOutsideTheProgram(int containerLength)
    {
        var read = () => new DeviceSerializer(MxImage.Program(containerLength: containerLength), "3", []).ReadConfiguration("");
        read.Should().Throw<ArgumentException>();
    }

    /// <summary>
    /// Builds a node from a fixed property block with one value slot. The enum and fix-point cases
    /// differ only in the modificators passed in.
    /// </summary>
    static Node EnumNode(params NodeModificator[] modificators) =>
        new(ArraysHelpers.ByteArrayToStructure<NodeProperty>([0x24, 0x10, 1, 0]), [6], [0], [0], null, modificators, 0, 0);

    /// <summary>
    /// Modificator shared by both enum converter cases.
    /// </summary>
    static readonly NodeModificator Names = new(2, 10, [0, 0]);

    /// <summary>
    /// Each case gives a converter, its raw little-endian bytes and the invariant text of the
    /// converted value. Worked numbers: 0x1234 is 4660, 0xFFFE is -2 as a signed 16-bit word, and
    /// the two-byte float 0x3F80 is the upper half of 1.0f. 0x3039 is 12345, shown with two
    /// decimals as 123.45. 0x0E20 is 3616 seconds, one hour and 16 s after the base date, and
    /// 0x015180 is 86400 s, one day. 90 s is 00:01:30, and the IP bytes are stored in reverse
    /// order.
    /// </summary>
    public static IEnumerable<object[]> Converters() =>
    [
        [new UnsignedModbusConverter(2), new byte[] { 0x34, 0x12 }, "4660"],
        [new SignedModbusConverter(2), new byte[] { 0xFE, 0xFF }, "-2"],
        [new FloatModbusConveter(4), BitConverter.GetBytes(1.5f), "1.5"],
        [new FloatModbusConveter(2), new byte[] { 0x80, 0x3F }, "1"],
        [new DecimalWithErrorCodeConveter<FloatModbusConveter>(4, null), BitConverter.GetBytes(-2.5f), "-2.5"],
        [new FixPointConverter(2, EnumNode(new NodeModificator(1, 5, [0xFE]))), new byte[] { 0x39, 0x30 }, "123.45"],
        [new EnumConverter(EnumNode(Names), ["A", "B", "C", "D"]), new byte[] { 0 }, "A"],
        [new EnumConverter(EnumNode(Names, new NodeModificator(1, 7, [1])), ["A", "B", "C", "D"]), new byte[] { 3 }, "D"],
        [new DateTimeConveter(4), new byte[] { 0x20, 0x0E, 0, 0 }, "01/01/2000 01:00:16"],
        [new DateConveter(4), new byte[] { 0x80, 0x51, 1, 0 }, "01/02/2000 00:00:00"],
        [new TimeConverter(2), new byte[] { 90, 0 }, "00:01:30"],
        [new TimeZoneConverter(2), new byte[] { 0, 0 }, "00:00:00"],
        [new StringConverter(4), new byte[] { (byte)'H', (byte)'i', 0, 0 }, "Hi"],
        [new IpAddressConverter(), new byte[] { 1, 0, 168, 192 }, "192.168.0.1"],
    ];

    /// <summary>
    /// Runs each converter both ways. Raw bytes become a value, the value goes back to exactly the
    /// same bytes, and Update with those bytes must give a value shown the same way.
    /// </summary>
    [Theory]
    [MemberData(nameof(Converters))]
    public void Converter_ReadsAndWritesBackItsValue(IModbusValueConverter converter, byte[] raw, string shown)
    {
        // Turns each value into comparable text: an enum by its selected title, a time zone by its
        // base offset, and anything else in the invariant culture, so decimals use a dot.
        static string Show(object v) => v switch
        {
            EnumValue e => e.SelectedValue.Title,
            TimeZoneInfo z => z.BaseUtcOffset.ToString(),
            _ => Convert.ToString(v, CultureInfo.InvariantCulture)
        };
        var value = converter.Convert(raw);
        Show(value).Should().Be(shown);
        // Byte-exact equality means ConvertBack must reproduce padding too, such as the two
        // trailing zero bytes of the string case.
        converter.ConvertBack(value).Should().Equal(raw);
        Show(converter.Update(raw, value)).Should().Be(shown);
    }

    [Fact]
    public void DecimalWithErrorCode_ShowsTheDeviceErrorText()
    {
        // With an error string collection, a value whose last byte is 0xF9 (249) converts to the
        // device error text tagged Err249.
        new DecimalWithErrorCodeConveter<FloatModbusConveter>(4, ErrorCodeStringCollection.Strings).Convert([0, 0, 0, 0xF9])
            .Should().Be("[Err249]Неверный пароль");
    }

    [Fact]
    public async Task ReadConfiguration_ReadsIdentityProgramValuesAndServices()
    {
        using var device = new MxStandIn();
        var read = await device.ReadConfiguration();

        var mx = device.Communication;
        (read.DeviceName, mx.DeviceNumber, mx.Version, mx.ProtocolVersion).Should().Be(("MX210", "12345", "1.0", "3"));
        var parameters = read.RootParameterCatalogue.Parameters;
        parameters[0].Value.Should().Be(2.5m);
        ((EnumValue)parameters[1].Value).SelectedValue.Title.Should().Be("C");
        parameters[2].Value.Should().Be("Hi");
        mx.GetService<ITimeService>().Should().NotBeNull();
        mx.GetService<IProtocolInfoService>().CreateCommunicationTable(read.AllDeviceParameters).Rows.Count.Should().Be(7);
    }

    [Fact]
    public async Task CheckIsOnline_KnowsTheDeviceByFactoryNumberOrByItsProgram()
    {
        // No using here: MxStandIn is disposed partway through so the offline case can be checked.
        var device = new MxStandIn();
        await device.ReadConfiguration();
        var mx = device.Communication;

        (await mx.CheckIsOnline()).Should().Be(DeviceOnlineStatus.Online);
        // Putting a new factory number into the registers still leaves the device online, and the
        // communication takes the new number.
        MxImage.Put(device.Table.HoldingRegisters, 0xF084, MxImage.Text("54321"));
        (await mx.CheckIsOnline()).Should().Be(DeviceOnlineStatus.Online);
        mx.DeviceNumber.Should().Be("54321");
        device.Dispose();
        (await mx.CheckIsOnline()).Should().Be(DeviceOnlineStatus.Offline);
    }

    [Fact]
    public async Task ReadDevice_IsSavedAndLoadedWithTheProjectKnownTypes()
    {
        using var device = new MxStandIn();
        var read = await device.ReadConfiguration();
        // Known types are registered before the serializer is built, because it receives the
        // project's list at construction. TcpMx is added so the device's communication can be
        // written.
        Project.AddKnownTypes(DeviceModbusConnection.KnownTypes.Append(typeof(TcpMx)));
        var serializer = new DataContractSerializer(typeof(Device), new Project().GetKnownTypes());
        using var stream = new MemoryStream();

        serializer.WriteObject(stream, read);
        stream.Position = 0;
        var loaded = (Device)serializer.ReadObject(stream);

        loaded.AllDeviceParameters.Select(p => p.Value).Should().Equal(read.AllDeviceParameters.Select(p => p.Value));
        loaded.DeviceCommunication.GetService<ITimeService>().Should().NotBeNull();
    }

    [Fact]
    public async Task ReadConfiguration_WithWrongPasswordAsksForThePassword()
    {
        // MxStandIn is created with the password secret, so reading with another one must end in
        // CryptographicException.
        using var device = new MxStandIn("secret");
        var read = () => device.ReadConfiguration("wrong");
        await read.Should().ThrowAsync<CryptographicException>();
    }

    [Fact]
    public async Task ReadParametersValues_ReadsFreshValuesAndLeavesOutFailedReads()
    {
        using var device = new MxStandIn();
        var read = await device.ReadConfiguration();
        // Register 200 is Temp's register, so the fresh read must return 7.25 and not the 2.5 read
        // with the configuration.
        MxImage.Put(device.Table.HoldingRegisters, 200, BitConverter.GetBytes(7.25f));
        // Removing register 210 makes one of the three reads fail. That parameter is left out of
        // the result, and the whole call still succeeds.
        device.Table.HoldingRegisters.Remove(210);

        var values = await device.Communication.ReadParametersValues(read.RootParameterCatalogue.Parameters);

        values.Should().HaveCount(2);
        values[read.RootParameterCatalogue.Parameters[0]].Should().Be(7.25m);
        values.Keys.Select(p => p.Name).Should().NotContain("Name");
    }

    [Fact]
    public async Task TimeService_ReadsAndSetsTheDeviceClock()
    {
        using var device = new MxStandIn();
        await device.ReadConfiguration();
        var time = device.Communication.GetService<ITimeService>();

        var info = await time.GetTimeInfo();
        info.DateTime.Should().Be(MxStandIn.Clock);
        info.TimeZone.BaseUtcOffset.Should().Be(TimeSpan.Zero);

        await time.SetTime(new DeviceTimeInfo(MxStandIn.Clock.AddHours(1), TimeZoneInfo.Utc));
        var hr = device.Table.HoldingRegisters;
        // Registers 102 and 103 hold the clock as a 32-bit count of seconds from the protocol base
        // date, low word first. The expected value is three seconds past the time that was set.
        var seconds = hr[102] | hr[103] << 16;
        ProtocolDefaultValues.BaseProtocolDate.AddSeconds(seconds).Should().Be(MxStandIn.Clock.AddHours(1).AddSeconds(3));
        (hr[104], hr[105]).Should().Be(((ushort)1, (ushort)0));
    }

    [Fact]
    public async Task InfoService_ReadsTheStatusFile()
    {
        using var device = new MxStandIn();
        await device.ReadConfiguration();
        device.Table.Files[0x0001] = CryptoHelper.Encrypt(Encoding.ASCII.GetBytes(
            "<?xml version=\"1.0\" encoding=\"windows-1251\"?>\r\nDevice name;MX210;1\r\n17;40200000;1\r\nSerial number;12345;0\r\n"), "");

        var info = await device.Communication.GetService<IInfoService>().GetDeviceInfo();

        info.MainInfo.Should().Equal(Tuple.Create(Resources.DeviceNameInfo, "MX210", (string)null),
            Tuple.Create(Resources.SerialNumberInfo, "12345", Resources.ConfigurationProtocol_StatusBadQuality));
        info.AdditionalInfo.Should().Equal(Tuple.Create("Temp", "2.5", (string)null));
    }

    [Fact]
    public async Task ArchiveService_ReadsTheArchiveFiles()
    {
        using var device = new MxStandIn();
        await device.ReadConfiguration();
        // The record time is the MxStandIn clock as whole seconds since the protocol base date, in
        // four little-endian bytes.
        var seconds = BitConverter.GetBytes((uint)(MxStandIn.Clock - ProtocolDefaultValues.BaseProtocolDate).TotalSeconds);
        device.Table.Files[0x4000] = CryptoHelper.Encrypt(new byte[4], "");
        device.Table.Files[0x1000] = CryptoHelper.Encrypt([.. seconds, .. Encoding.ASCII.GetBytes(";17;40200000;1\n\r")], "");

        var archive = await device.Communication.GetService<IArchiveService>().ReadArchive("device");

        // Parameters are named by catalogue path, so Temp in the root appears as Root.Temp.
        archive.AllParameters.Should().Equal("Root.Temp");
        archive.Values[MxStandIn.Clock].Select(v => (v.Name, v.Value, v.Commentary)).Should().Equal(("Root.Temp", "2.5", "GOOD"));
    }

    /// <summary>
    /// Keeps every progress value so that the count and the last value can be checked.
    /// </summary>
    private sealed class Percent : IProgress<int>
    {
        public readonly List<int> Reported = [];
        public void Report(int value) => Reported.Add(value);
    }

    [Fact]
    public async Task FirmwareUpdateService_WritesTheEncryptedFirmware()
    {
        using var device = new MxStandIn();
        await device.ReadConfiguration();
        // 300 bytes that count up and wrap after 255, so any reordering or truncation shows in the
        // comparison.
        var firmware = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
        var path = Path.GetTempFileName();
        File.WriteAllBytes(path, firmware);
        var update = device.Communication.GetService<IFirmwareUpdateService>();
        update.FileFirmwareUpdate.FilePath = path;
        var progress = new Percent();

        (await update.UpdateFirmware(progress)).Should().BeTrue();

        File.Delete(path);
        // The firmware lands in file 144, encrypted with the empty key.
        CryptoHelper.Decrypt(device.Table.Files[144], "").Should().Equal(firmware);
        progress.Reported.Should().EndWith(100).And.HaveCount(2);
    }

    [Fact]
    public async Task PasswordService_WritesTheNewPasswordEncryptedWithTheOldOne()
    {
        using var device = new MxStandIn("old");
        await device.ReadConfiguration("old");

        await device.Communication.GetService<IPasswordService>().UpdatePassword("new", "old");

        // The new password is written to file 0x0010 encrypted with the old password, and the
        // session password becomes the new one.
        Encoding.ASCII.GetString(CryptoHelper.Decrypt(device.Table.Files[0x0010], "old")).Should().Be("new");
        device.Communication.GetService<IPasswordService>().CurrentSessionPassword.Should().Be("new");
    }
}
