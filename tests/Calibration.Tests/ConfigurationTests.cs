/*
 * Round-trips a case through the JSON provider. The test builds a configuration with a calibration
 * service, a device, a parameter with one check point and a K coefficient node, writes it with
 * metadata to a temporary file, and reads back both the metadata and the configuration. It then
 * checks the values set on each kind of node. ReadConfiguration is given the file's lines here,
 * not its path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calibration.Configuration;
using Calibration.Configuration.Communications;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using FluentAssertions;
using Xunit;

namespace Calibration.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void ProviderJson_WritesCaseAndReadsItBack()
        {
            // The same parameter and device objects are referenced both from the service and from
            // the tree nodes below.
            var cParam = new CalibrationParameter { Configuration = new ConfigurationCalibrationParameter { Name = "U", Unit = "mV" } };
            cParam.CheckPoints.Add(new CheckPoint(1, 2.5f));
            var cDev = new CalibrationDevice { Direction = TypeDirectionIO.Output, CalibrationType = "ReferenceSignal", Parameters = { cParam } };
            var config = ConfigurationCase.CreateCase();
            config.Services.Add(new CalibrationService { Devices = new List<CalibrationDevice> { cDev } });
            // Tree nodes link by parent id: device 1 at the root (0), parameter 2 under it,
            // coefficient 3 under the parameter.
            config.Nodes.Add(new CatalogDevice(1, 0) { Name = "dev", CalibrationDevice = cDev });
            config.Nodes.Add(new CatalogParameter(2, 1) { Name = "U", CalibrationParameter = cParam });
            var coef = new Parameter(3, 2, "Float") { Name = "K", DefaultValue = 1.5, Communication = new ModbusCommunication { Registry = 0xF0B2, Length = 2 } };
            coef.Options.Add(new CoefKOption { Segment = 1 });
            config.Nodes.Add(coef);
            // The random directory does not exist yet, so the write has to create it; the
            // recursive delete later removes it with the file.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "case.txt");
            var provider = new ConfigurationCaseProviderJSON();

            // The newline in the tooltip checks that multi-line metadata survives the file format.
            provider.WriteConfiguration(path, new ConfigurationCaseMetadata { Name = "Mx210", Dev = "MX210", Tooltip = "a\nb", Order = 100 }, config);
            var meta = provider.ReadMetaData(path);
            var read = provider.ReadConfiguration(File.ReadAllLines(path));
            // Deleted before the assertions, so a failing check leaves nothing behind.
            Directory.Delete(Path.GetDirectoryName(path), true);

            meta.Tooltip.Should().Be("a\nb");
            read.Name.Should().Be("Mx210");
            read.Order.Should().Be(100);
            read.Nodes.OfType<CatalogDevice>().Single().CalibrationDevice.Direction.Should().Be(TypeDirectionIO.Output);
            // 2.5f is exactly representable, so exact equality is safe here.
            read.Nodes.OfType<CatalogParameter>().Single().CalibrationParameter.CheckPoints.Single().Value.Should().Be(2.5f);
            var p = read.Nodes.OfType<Parameter>().Single();
            p.Options.OfType<CoefKOption>().Single().Segment.Should().Be(1);
            ((ModbusCommunication)p.Communication).Registry.Should().Be(0xF0B2);
            p.DefaultValue.Should().Be(1.5);
        }
    }
}
