/*
 * Starts a Modbus TCP device process per test with the given register entries, then checks that
 * the device the calibration tool builds reads and writes parameters through it, reports writes to
 * absent registers, and decides it is online from three identification strings. The `Param` helper
 * builds each parameter as a two-register big-endian-word Modbus item.
 */
using System.Linq;
using System.Threading.Tasks;
using Adjustment.CommonCommunication.Communications;
using Calibration.Configuration.Communications;
using Calibration.Configuration.TreeNodes;
using CalibrationUtilityTool.CommonObject.Communication;
using FluentAssertions;
using Xunit;

namespace CalibrationModule.Tests
{
    public class CommunicationTests
    {
        // 32 characters: the 16 registers of an online-check string
        private static string Text(string s) => "str:" + s.PadRight(32, '_');

        [Fact]
        public async Task ReadsAndWritesParameters()
        {
            // The 70000 value does not fit one 16-bit register, so it takes two registers (102 and
            // 103), which matches `Length = 2` in `Param`.
            using var mx = new Mx210("hr:100=f32:12.5", "hr:102=u32:70000");
            var device = mx.CreateDevice();
            var t = Param("T", "Float", 100);
            var n = Param("N", "UInt32", 102);

            var read = await device.ReadParameters(new[] { t, n });
            // The float comes back as a decimal and the UInt32 as a ulong, so the expected values
            // use those types and not 12.5f or 70000u.
            read.Values.Should().Equal(12.5m, 70000UL);

            t.DefaultValue = -3.75;
            n.DefaultValue = 5u;
            (await device.WriteParameters(new[] { t, n })).Status.Should().Be(ReadWriteStatus.Success);
            (await device.ReadParameters(new[] { t, n })).Values.Should().Equal(-3.75m, 5UL);
        }

        [Fact]
        public async Task WriteToMissingRegisters_ReportsFailedParameters()
        {
            using var mx = new Mx210("hr:100=f32:12.5");
            var device = mx.CreateDevice();
            var ok = Param("T", "Float", 100, 1.5);
            // No entry is given for register 300, so the device has nothing there to write to or
            // read from.
            var missing = Param("X", "Float", 300, 1.5);

            var partial = await device.WriteParameters(new[] { ok, missing });
            var none = await device.WriteParameters(new[] { missing });

            // One good and one failing parameter in the same call give `PartiallyWritten`. Only
            // failing parameters give `NotWritten`, and the failed list names just the failing
            // one.
            partial.Status.Should().Be(ReadWriteStatus.PartiallyWritten);
            partial.GetFailedParameterList().Should().Be("X");
            none.Status.Should().Be(ReadWriteStatus.NotWritten);
            (await device.ReadParameters(new[] { missing })).Should().BeEmpty();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task ChecksOnline_ReadingNameVersionAndId(bool answers)
        {
            // Each string padded to 32 characters fills 16 registers, so the version at 61456
            // starts right after the name at 61440. With only the name present, the check reports
            // offline.
            using var mx = answers
                ? new Mx210("hr:61440=" + Text("MX210"), "hr:61456=" + Text("1.2"), "hr:61572=" + Text("42"))
                : new Mx210("hr:61440=" + Text("MX210"));
            var device = mx.CreateDevice();

            (await device.Communication.CheckIsOnline()).Should().Be(answers);
            // With the two characters of each register swapped on reading, "MX210" comes back as
            // "XM12" followed by the remaining characters.
            if (answers)
            {
                // string registers carry their two characters low byte first
                ((DeviceModbusCommunication)device.Communication).Dev.Should().StartWith("XM12");
            }
        }

        /// <summary>
        /// `DefaultValue` holds the value sent on writing. When reading, the test checks the
        /// returned values and not this property.
        /// </summary>
        private static Parameter Param(string name, string type, ushort register, object value = null) =>
            new Parameter(1, 0, type)
            {
                Name = name,
                DefaultValue = value,
                Communication = new ModbusCommunication { Registry = register, Length = 2, IsLittleEndianWords = false }
            };
    }
}
