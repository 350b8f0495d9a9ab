using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calibration.Configuration;
using Calibration.Configuration.Communications;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Builders;
using DevExpress.Mvvm.POCO;
using FluentAssertions;
using Xunit;
using CaseMainViewModel = CalibrationCaseToolMx210.ViewModels.MainViewModel;
using MapDevice = Calibration.DeviceMap.Models.Device;
using MapGroup = Calibration.DeviceMap.Models.ParameterGroup;
using MapParameter = Calibration.DeviceMap.Models.Parameter;

namespace CalibrationModule.Tests
{
    public class CaseTests
    {
        private class Description : ICalibrationDescription
        {
            public string Title => CalibrationParameter;
            public TypeDirectionIO Direction { get; set; }
            public string CalibrationParameter => "U";
            public string CalibrationCase { get; set; }
        }

        /// <summary>
        /// A case file of one device with two channels: a channel preset, and for U a signal, K and B
        /// (each after its access code), two check points.
        /// </summary>
        private static ConfigurationCase CaseFile(TypeDirectionIO direction, string method)
        {
            var cp = new CalibrationParameter { Configuration = new ConfigurationCalibrationParameter { Name = "U", Unit = "mV" } };
            cp.CheckPoints.AddRange(new[] { new CheckPoint(1, 0f), new CheckPoint(2, 10f) });
            var cd = new CalibrationDevice { Number = 1, Direction = direction, CalibrationType = method, Parameters = { cp } };
            var config = ConfigurationCase.CreateCase();
            config.Services.Add(new CalibrationService { Devices = new List<CalibrationDevice> { cd } });
            var nodes = config.Nodes;
            void Add(Node n, params NodeOption[] options) { n.Options.AddRange(options); nodes.Add(n); }
            Parameter P(int parent, string name, ushort reg) => new Parameter(nodes.Count + 1, parent, "Float")
                { Name = name, DefaultValue = 1f, Communication = new ModbusCommunication { Registry = reg, Length = 2 } };
            Add(new CatalogDevice(1, 0) { Name = "dev", CalibrationDevice = cd });
            for (var ch = 0; ch < 2; ch++)
            {
                var chId = nodes.Count + 1;
                Add(new CatalogChannel(chId, 1) { Number = ch });
                Add(P(chId, "Preset", 10), new PresetOption(true));
                var parId = nodes.Count + 1;
                Add(new CatalogParameter(parId, chId) { Name = "U", CalibrationParameter = cp });
                Add(P(parId, "Signal", 20), new SignalOption());
                foreach (var coef in new CoefOption[] { new CoefKOption { Segment = 1 }, new CoefBOption { Segment = 1 } })
                {
                    var coefId = nodes.Count + 1;
                    Add(P(parId, coef.GetType().Name, 0xF0B2), coef);
                    Add(P(coefId, "Access", 0xF0B0), new PresetOption(false));
                }
            }

            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var provider = new ConfigurationCaseProviderJSON();
            provider.WriteConfiguration(path, new ConfigurationCaseMetadata { Name = "Mx210" }, config);
            var read = provider.ReadConfiguration(path);
            File.Delete(path);
            return read;
        }

        [Theory]
        [InlineData(TypeDirectionIO.Input, "ReferenceSignal", typeof(GridBuilderRs))]
        [InlineData(TypeDirectionIO.Input, "MeasurementMeans", typeof(GridBuilderMm))]
        [InlineData(TypeDirectionIO.Input, "Manually", typeof(GridBuilderMan))]
        [InlineData(TypeDirectionIO.Output, "MeasurementMeans", typeof(GridBuilderOutMm))]
        [InlineData(TypeDirectionIO.Output, "Manually", typeof(GridBuilderOutMan))]
        public void Builders_BuildTheRowsAndColumnsOfTheCase(TypeDirectionIO direction, string method, System.Type builderType)
        {
            var config = CaseFile(direction, method);
            var factory = new GridBuilderFactory(null, config, new CalibrationCaseUi(null, null, new CaseLogger(), null));
            var builder = factory.GetInstance(new Description { Direction = direction, CalibrationCase = method });

            builder.Should().BeOfType(builderType);
            // Build() without SetSchema, whose picture is a WPF bitmap
            builder.CreateGrid();
            builder.SetNumberColumn();
            builder.SetSignalColumn();
            builder.SetMeasuringColumn();
            builder.SetCoefficientColumn();
            builder.SetStatusColumn();
            builder.SetRows();
            builder.SetInstruction();

            var grid = (GridViewModel)builder.Grid;
            grid.CalibrationCaseType.Should().Be(method);
            grid.Columns.Select(c => c.Header).Should().Contain(h => h.StartsWith("K[1]"));
            var rows = grid.Rows.Cast<GridRowViewModel>().ToList();
            rows.Select(r => r.Number).Should().Equal(1, 2);
            rows.Should().AllSatisfy(r =>
            {
                r.GenericParameters.Select(p => p.Name).Should().Equal("Preset");
                r.ValueParameters.Select(p => p.Name).Should().Contain(new[] { "Signal", "CoefKOption", "CoefBOption" });
            });
        }

        [Fact]
        public void CaseEditor_BuildsACaseFromTheDeviceMap()
        {
            var map = new ConfigurationMap();
            map.Devices.Add(new MapDevice
            {
                Direction = "Input", Number = 1, Channels = 2, CheckPoints = 2, Strategies = { "ReferenceSignal", "MeasurementMeans" },
                ParameterGroups =
                {
                    new MapGroup { Name = "U", Parameters = { new MapParameter { Number = 0, Type = "K" }, new MapParameter { Number = 1, Type = "B" } } },
                    new MapGroup { Name = "I", Parameters = { new MapParameter { Number = 2, Type = "K" } } }
                }
            });
            var original = ConfigurationCase.CreateCase();
            original.Dev = "MX210";
            var vm = ViewModelSource.Create(() => new CaseMainViewModel(original, map));

            vm.ChannelContent.InputDirectionChannel.Parameters.Single(p => p.Id == "U").Checked = true;
            vm.CaseContent.InputStrategies.SelectedId = "MeasurementMeans";
            var row = vm.CalibrationContent.Rows.Single(r => r.Parameter.Id == "U");
            row.CheckPoints[1].Value = 10;
            vm.IsValid.Should().BeTrue();
            var config = vm.GetConfiguration();

            config.Dev.Should().Be("MX210");
            config.Order.Should().Be(100);
            var cd = config.Services.OfType<CalibrationService>().Single().Devices.Single();
            (cd.Direction, cd.CalibrationType).Should().Be((TypeDirectionIO.Input, "MeasurementMeans"));
            cd.Parameters.Single().CheckPoints.Select(p => (p.Number, p.Value)).Should().Equal((1, 0f), (2, 10f));
            config.Nodes.OfType<CatalogChannel>().Select(c => c.Number).Should().Equal(0, 1);
            // channel 1: K then its access code (dev 1, ch 1, par 0), B then its access code (par 1)
            var ch1 = config.Nodes.OfType<CatalogParameter>().Last();
            var coefs = config.Nodes.OfType<Parameter>().Where(p => p.TreeParentId == ch1.TreeId).ToList();
            coefs.Select(p => p.Options.OfType<CoefOption>().Single().GetType()).Should().Equal(typeof(CoefKOption), typeof(CoefBOption));
            config.Nodes.OfType<Parameter>().Where(p => coefs.Any(c => c.TreeId == p.TreeParentId)).Select(p => p.DefaultValue)
                .Should().Equal(0x13260000u | 1 << 10 | 1 << 5, 0x13260000u | 1 << 10 | 1 << 5 | 1);
        }
    }
}
