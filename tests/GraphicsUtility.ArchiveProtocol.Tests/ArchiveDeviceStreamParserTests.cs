/*
 * ArchiveDeviceStreamParser is tested on semicolon-separated text whose service columns have
 * Russian headers, matched through the localizator. Each test wraps the text in an in-memory UTF-8
 * stream. Metadata comes from one parser, and values come from a second parser over the same text,
 * using that metadata. The tests cover row bounds, warnings, decimal commas and missing values,
 * the cap of ten parameters, and the exceptions that refuse an unusable file.
 */
using System.Text;
using FluentAssertions;
using GraphicsUtility.ArchiveProtocol.Exceptions;
using GraphicsUtility.ArchiveProtocol.Models;
using GraphicsUtility.ArchiveProtocol.Services;
using Xunit;

namespace GraphicsUtility.ArchiveProtocol.Tests;

public class ArchiveDeviceStreamParserTests
{
    /// <summary>
    /// The localizator maps the keys for the number, computer-time and measurement-time columns to
    /// the header texts the files use.
    /// </summary>
    private static readonly ArchiveDeviceLocalizator Localizator = new("Number", "ComputerTime", "MeasurementTime",
        new Dictionary<string, string> { ["Number"] = "Номер", ["ComputerTime"] = "Время компьютера", ["MeasurementTime"] = "Время измерения" });

    private static ArchiveDeviceStreamParser Parser(string csv) => new(new MemoryStream(Encoding.UTF8.GetBytes(csv)), Localizator);

    /// <summary>
    /// Three service columns followed by two parameters, T and P.
    /// </summary>
    private const string Header = "Номер;Время компьютера;Время измерения;T;P\n";

    [Fact]
    public async Task Archive_GivesMetadataWarningsAndValues()
    {
        // A broken line before the records, a record cut short and a bad computer time.
        var csv = Header + "garbage\n" +
                  "1;18.12.2026 10:00:00.000;00:00:00.000;1.5;2\n" +
                  "2;18.12.2026 10:00:00.100;00:00:00.100;1,75;\n" +
                  "3;not a time;00:00:00.200;3\n" +
                  "4;18.12.2026 10:00:00.300;00:00:00.300;4;x\n";

        using var parser = Parser(csv);
        var metadata = await parser.GetArchiveDeviceMetadataAsync();
        // Row indices count the header as row 0, so the first record is row 2 and the fourth
        // record is row 5.
        metadata.FirstValidRow.Should().Be(2);
        metadata.LastValidRow.Should().Be(5);
        metadata.ParametersCount.Should().Be(2);
        metadata.ParameterNames.Should().Equal("T", "P");
        // A computer time that does not parse turns off archive time and adds the
        // InvalidComputerTime warning.
        metadata.CanUseArchiveTime.Should().BeFalse();
        metadata.Warnings.Should().Equal(new ArchiveDeviceWarning(WarningTypeEnum.InvalidComputerTime, true),
            new ArchiveDeviceWarning(WarningTypeEnum.CutRecord, false));

        using var valuesParser = Parser(csv);
        var values = (await valuesParser.GetDeviceValuesAsync(metadata)).ToList();
        // Only the time of day is kept from "18.12.2026 10:00:00.000". The record whose computer
        // time does not parse gets null.
        values.Select(v => v.ComputerTime).Should().Equal(new TimeSpan(0, 10, 0, 0, 0), new TimeSpan(0, 10, 0, 0, 100), null, new TimeSpan(0, 10, 0, 0, 300));
        // "1,75" is read as 1.75. An empty field, a field missing from a cut record, and "x" all
        // become null.
        values.Select(v => v.ParametersValues).Should().BeEquivalentTo(new[]
        {
            new double?[] { 1.5, 2 }, [1.75, null], [3, null], [4, null]
        }, o => o.WithStrictOrdering());
    }

    [Fact]
    public async Task Archive_WithValidTimesAndManyParameters_UsesArchiveTimeAndTheFirstTenParameters()
    {
        var names = Enumerable.Range(1, 12).Select(i => $"P{i}").ToList();
        var row = string.Join(';', Enumerable.Range(1, 12));
        // There is no measurement-time column here, and the computer times parse. The twelve
        // parameter columns are cut to the first ten names.
        var csv = $"Номер;Время компьютера;{string.Join(';', names)}\n1;10:00:00.000;{row}\n2;10:00:01.000;{row}\n";

        using var parser = Parser(csv);
        var metadata = await parser.GetArchiveDeviceMetadataAsync();

        metadata.CanUseArchiveTime.Should().BeTrue();
        metadata.Warnings.Should().BeEmpty();
        metadata.ParameterNames.Should().Equal(names.Take(10));
    }

    /// <summary>
    /// The cases are an empty file, text with no header, a missing number column, no parameter
    /// columns, and a non-numeric record number "x".
    /// </summary>
    [Theory]
    [InlineData("", typeof(InvalidArchiveDeviceException))]
    [InlineData("just some text\n1\n2\n", typeof(InvalidArchiveDeviceException))]
    [InlineData("Время компьютера;T\n10:00:00;1\n10:00:01;2\n", typeof(ArchiveDeviceInvalidFieldsException))]
    [InlineData("Номер;Время компьютера;Время измерения\n1;10:00:00;0\n2;10:00:01;1\n", typeof(ArchiveDeviceInvalidFieldsException))]
    [InlineData(Header + "1;10:00:00;0;1;2\nx;10:00:01;1;1;2\n", typeof(ArchiveDeviceInvalidSizeException))]
    public async Task UnusableFile_IsRefused(string csv, Type exception)
    {
        using var parser = Parser(csv);

        var read = () => parser.GetArchiveDeviceMetadataAsync();

        (await read.Should().ThrowAsync<Exception>()).Which.Should().BeOfType(exception);
    }
}
