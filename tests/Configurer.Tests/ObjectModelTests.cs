/*
 * Checks the configurer's object model. It covers the project's device list and its
 * DataContractSerializer round trip, device reads and writes through the offline communication,
 * and validators that turn a new value into an error or edited status. The CSV export of an
 * archive and fix-point text are covered too. NewDevice builds a fresh three-parameter device on
 * each call, so the tests share no parameter state. TestCommunication must be in the project's
 * known types before saving.
 */
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using Configurer.CommonObjects.ArchiveClasses;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.DataValidators;
using Configurer.CommonObjects.Exceptions;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.ValueTypes;
using FluentAssertions;
using Xunit;
using Enum = Configurer.CommonObjects.ValueTypes.Enum;

namespace Configurer.Tests;

/// <summary>
/// Smallest saveable parameter communication. Its Id is the hash code of the parameter name.
/// </summary>
[DataContract]
public sealed class TestCommunication(int id) : IParametersCommunication
{
    [DataMember] public object Id { get; private set; } = id;
    public List<Type> KnownTypes => [];
}

public class ObjectModelTests
{
    static Parameter Param(ParameterCatalogue parent, string name, AccessRights rights, object value, IValidator validator) =>
        new(name, rights, ElementType.Signed, [], [], new TestCommunication(name.GetHashCode()), value, parent, validator);

    /// <summary>A device on the offline communication: "Num" (0..10, RW), "Text" (max 5, read only), "Free" (no access).</summary>
    static (Device Device, Parameter Num, Parameter Text, Parameter Free) NewDevice(string name = "Dev")
    {
        // The list goes to the catalogue before it is filled, because each parameter needs the
        // catalogue as its parent.
        var parameters = new List<Parameter>();
        var root = new ParameterCatalogue("root", null, parameters, null, [], AccessRights.ReadWrite);
        var num = Param(root, "Num", AccessRights.ReadWrite, 5, new NumericValidator<int>(0, 10));
        var text = Param(root, "Text", AccessRights.Read, "abc", new BaseStringValidator(5));
        var free = Param(root, "Free", AccessRights.None, 1, null);
        parameters.AddRange([num, text, free]);
        return (new Device(root, new DeviceOfflineCommunication(new Dictionary<string, IDeviceService>(), "Offline"), name), num, text, free);
    }

    [Fact]
    public void Project_adds_inserts_removes_and_serializes_devices()
    {
        var project = new Project();
        var changes = 0;
        project.DevicesChanged += (_, _) => changes++;
        var (d1, num, _, _) = NewDevice("D1");
        var d2 = NewDevice("D2").Device;
        var d3 = NewDevice("D3").Device;
        project.AddDevice(d1);
        // Adding d1 again and d2 twice leaves one copy of each. InsertDevice places d3 right after
        // d1, giving D1, D3, D2.
        project.AddDevice(d1);
        project.AddDevices([d2, d2]);
        project.InsertDevice(d1, d3);
        project.Devices.Select(d => d.DeviceName).Should().Equal("D1", "D3", "D2");
        project.RemoveDevice(d3);
        project.Devices.Should().Equal(d1, d2);
        // The five changing calls raise five events in total.
        changes.Should().Be(5);

        // The value is edited so the saved project has to carry edits, not only initial values.
        num.Value = 7;
        Project.AddKnownTypes([typeof(TestCommunication)]);
        var serializer = new DataContractSerializer(typeof(Project), project.GetKnownTypes());
        using var stream = new MemoryStream();
        serializer.WriteObject(stream, project);
        stream.Position = 0;
        var loaded = (Project)serializer.ReadObject(stream)!;

        loaded.Devices.Select(d => (d.Id, d.DeviceName)).Should().Equal(project.Devices.Select(d => (d.Id, d.DeviceName)));
        loaded.Devices.First().AllDeviceParameters.Select(p => p.Value).Should().Equal(7, "abc", 1);
        loaded.IsUpToDateVersion.Should().BeTrue();
    }

    [Fact]
    public async Task Device_reads_and_writes_all_parameters_through_the_offline_communication()
    {
        var (device, num, text, free) = NewDevice();
        num.Value = 7;
        free.Value = 2;
        num.Status.Should().BeOfType<EditedStatus>();

        // Only num is written: text is read only and unchanged, and free has no access rights, so
        // free stays changed.
        var written = await device.WriteAllParameters();
        written.UpdatedParameters.Should().Equal(num);
        num.IsChanged.Should().BeFalse();
        num.Status.Should().BeNull();
        free.IsChanged.Should().BeTrue();

        num.Value = 8;
        var read = await device.ReadAllParameters();
        // Reading updates the readable num and text. It overwrites num's unsaved 8 and clears
        // num's status.
        read.UpdatedParameters.Should().Equal(num, text);
        num.IsChanged.Should().BeFalse();
        num.Status.Should().BeNull();

        num.Value = 9;
        // 11 is above the validator's maximum of 10, so the next write throws.
        num.Value = 11;
        await device.Invoking(d => d.WriteAllParameters()).Should().ThrowAsync<ParameterErrorValueException>();
    }

    /// <summary>
    /// Each case gives the validator, the initial value, the new value, whether it is an error, and
    /// a fragment of the error text. 3L is a format error because the validator expects int and not
    /// long.
    /// </summary>
    public static TheoryData<IValidator, object, object, bool, string> Validations()
    {
        var choices = new List<Enum> { new("Off", 0), new("On", 1) };
        return new()
        {
            { new NumericValidator<int>(0, 10), 5, 10, false, "" },
            { new NumericValidator<int>(0, 10), 5, -1, true, "меньше минимального 0" },
            { new NumericValidator<int>(0, 10), 5, 11, true, "больше максимального 10" },
            { new NumericValidator<int>(0, 10), 5, 3L, true, "Неверный формат" },
            { new BaseStringValidator(3), "a", "abc", false, "" },
            { new BaseStringValidator(3), "a", "abcd", true, "Максимальная длина строки 3" },
            { new LinkedValueValidator(), new EnumValue(choices, choices[0]), new EnumValue(choices, choices[1]), false, "" },
        };
    }

    [Theory, MemberData(nameof(Validations))]
    public void Parameter_value_is_validated_into_error_or_edited_status(IValidator validator, object initial, object value, bool isError, string error)
    {
        var parameter = new Parameter("P", AccessRights.ReadWrite, ElementType.Signed, [], [], null, initial, null, validator);
        parameter.Value = value;
        parameter.IsValueError.Should().Be(isError);
        parameter.Status.Should().BeOfType(isError ? typeof(ErrorStatus) : typeof(EditedStatus));
        // Only an accepted value counts as a change.
        parameter.IsChanged.Should().Be(!isError);
        (parameter.ErrorText ?? "").Should().Match($"*{error}*");
    }

    [Fact]
    public void Archive_is_serialized_as_csv_in_time_order_with_a_bom()
    {
        // Invariant culture makes the export format dates the same way as the expected lines.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var t1 = new DateTime(2026, 1, 1, 10, 0, 0);
        // Keys are given out of time order, and the export sorts the rows by time.
        var archive = new Archive(["T", "P"], new Dictionary<DateTime, ICollection<ArchiveValue>>
        {
            [t1.AddMinutes(1)] = [new ArchiveValue("T", "21.5", Archive.GeneralBad)],
            [t1] = [new ArchiveValue("T", "20.5", Archive.GeneralGood), new ArchiveValue("P", "1", Archive.GeneralGood)],
        }, "device");

        var bytes = archive.SerializeArchive();

        bytes.Take(3).Should().Equal(Encoding.UTF8.GetPreamble());
        // After the three-byte BOM, each parameter has a value column and a quality column. In the
        // later row, T's bad value is empty with BAD, and the missing P is empty with UNDEFINED.
        // Each line ends with a comma, and the final newline gives the last empty element.
        Encoding.UTF8.GetString(bytes, 3, bytes.Length - 3).Split(Environment.NewLine).Should().Equal(
            "Дата и время,T.Значение,T.Качество,P.Значение,P.Качество,",
            $"{t1},20.5,GOOD,1,GOOD,",
            $"{t1.AddMinutes(1)},,BAD,,UNDEFINED,",
            "");
    }

    /// <summary>
    /// The text is value times ten to the power point. For example, -5 with -1 gives -0.5, keeping
    /// the zero after the sign, and -5 with 2 gives -500.
    /// </summary>
    [Theory]
    [InlineData(12345, -2, "123.45")]
    [InlineData(-12345, -2, "-123.45")]
    [InlineData(-15, -1, "-1.5")]
    [InlineData(-5, -1, "-0.5")]
    [InlineData(-5, -3, "-0.005")]
    [InlineData(5, -3, "0.005")]
    [InlineData(-5, 2, "-500")]
    public void FixPoint_text_puts_the_point_and_sign_in_place(long value, int point, string text)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        new FixPoint(value, point).ToString().Should().Be(text);
    }
}
