using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Calibration.Configuration;
using Calibration.Configuration.Communications;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using Calibration.DeviceMap.Models.Communication;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseCommon.Builders;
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
        /// <summary>
        /// The builder factory chooses by Direction and CalibrationCase; the calibration parameter
        /// is fixed to "U".
        /// </summary>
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
            // Direction and method come from each test so that every builder variant can be
            // produced.
            var cd = new CalibrationDevice { Number = 1, Direction = direction, CalibrationType = method, Parameters = { cp } };
            var config = ConfigurationCase.CreateCase();
            config.Services.Add(new CalibrationService { Devices = new List<CalibrationDevice> { cd } });
            var nodes = config.Nodes;
            // Options go on before the node is added; since P takes its id from nodes.Count + 1,
            // the order of Add calls fixes the ids.
            void Add(Node n, params NodeOption[] options) { n.Options.AddRange(options); nodes.Add(n); }
            // Each node is two registers long and defaults to 1f unless a value is given; the
            // access nodes pass their code instead.
            Parameter P(int parent, string name, ushort reg, string type = "Float", object value = null) => new Parameter(nodes.Count + 1, parent, type)
                { Name = name, DefaultValue = value ?? 1f, Communication = new ModbusCommunication { Registry = reg, Length = 2 } };
            Add(new CatalogDevice(1, 0) { Name = "dev", CalibrationDevice = cd });
            for (var ch = 0; ch < 2; ch++)
            {
                // The id is taken before adding, so it equals the channel's own position-based id,
                // and the child nodes below can point to it.
                var chId = nodes.Count + 1;
                Add(new CatalogChannel(chId, 1) { Number = ch });
                // Register 10 is the channel preset; the tests seed it with hr:10.
                Add(P(chId, "Preset", 10), new PresetOption(true));
                var parId = nodes.Count + 1;
                Add(new CatalogParameter(parId, chId) { Name = "U", CalibrationParameter = cp });
                // Register 20 is the signal, seeded with hr:20 in the first device test.
                Add(P(parId, "Signal", 20), new SignalOption());
                foreach (var coef in new CoefOption[] { new CoefKOption { Segment = 1 }, new CoefBOption { Segment = 1 } })
                {
                    // Captured before the coefficient is added, so the Access node that follows
                    // becomes its child.
                    var coefId = nodes.Count + 1;
                    // Named after the option type ("CoefKOption", "CoefBOption"); the builder test
                    // looks for these names.
                    Add(P(parId, coef.GetType().Name, 0xF0B2), coef);
                    // the access code of device 0, channel ch, coefficient 0 (K) or 1 (B)
                    Add(P(coefId, "Access", 0xF0B0, "UInt32", Mx210Device.Mx210Slave.AccessCode(0, (uint)ch, coef is CoefKOption ? 0u : 1u)), new PresetOption(false));
                }
            }

            return ReadBack(config);
        }

        /// <summary>A case saved to a file by 032's JSON provider and read back.</summary>
        private static ConfigurationCase ReadBack(ConfigurationCase config)
        {
            // A random file name directly in the temp folder, deleted right after reading.
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var provider = new ConfigurationCaseProviderJSON();
            provider.WriteConfiguration(path, new ConfigurationCaseMetadata { Name = "Mx210" }, config);
            // This overload takes the path, unlike ConfigurationTests, which passes lines.
            var read = provider.ReadConfiguration(path);
            File.Delete(path);
            return read;
        }

        /// <summary>
        /// The grid of a case's parameter "U" as the module's toolbar builds it: Build() without
        /// SetSchema, whose picture is a WPF bitmap.
        /// </summary>
        internal static GridViewModel BuildGrid(ConfigurationCase config, TypeDirectionIO direction, string method,
            CalibrationUtilityTool.CommonObject.Device device, out GridBuilder builder)
        {
            // device may be null; the builder test passes null and checks only the grid's shape.
            var factory = new GridBuilderFactory(device, config, new CalibrationCaseUi(null, null, new CaseLogger(), null));
            builder = factory.GetInstance(new Description { Direction = direction, CalibrationCase = method });
            // The steps run in the toolbar's order, leaving out SetSchema.
            builder.CreateGrid();
            builder.SetNumberColumn();
            builder.SetSignalColumn();
            builder.SetMeasuringColumn();
            builder.SetCoefficientColumn();
            builder.SetStatusColumn();
            builder.SetRows();
            builder.SetInstruction();
            return (GridViewModel)builder.Grid;
        }

        [Theory]
        [InlineData(TypeDirectionIO.Input, "ReferenceSignal", typeof(GridBuilderRs))]
        [InlineData(TypeDirectionIO.Input, "MeasurementMeans", typeof(GridBuilderMm))]
        [InlineData(TypeDirectionIO.Input, "Manually", typeof(GridBuilderMan))]
        [InlineData(TypeDirectionIO.Output, "MeasurementMeans", typeof(GridBuilderOutMm))]
        [InlineData(TypeDirectionIO.Output, "Manually", typeof(GridBuilderOutMan))]
        public void Builders_BuildTheRowsAndColumnsOfTheCase(TypeDirectionIO direction, string method, System.Type builderType)
        {
            // Built without a device, so only the grid's structure is checked.
            var grid = BuildGrid(CaseFile(direction, method), direction, method, null, out var builder);

            builder.Should().BeOfType(builderType);
            grid.CalibrationCaseType.Should().Be(method);
            // Segment 1 on the K option leads to a column header starting "K[1]".
            grid.Columns.Select(c => c.Header).Should().Contain(h => h.StartsWith("K[1]"));
            var rows = grid.Rows.Cast<GridRowViewModel>().ToList();
            // One row per channel, numbered 1 and 2.
            rows.Select(r => r.Number).Should().Equal(1, 2);
            rows.Should().AllSatisfy(r =>
            {
                // Only the channel preset counts as generic; the Access nodes, named "Access", are
                // not listed there.
                r.GenericParameters.Select(p => p.Name).Should().Equal("Preset");
                // Contain, not Equal, so the row may hold further value parameters.
                r.ValueParameters.Select(p => p.Name).Should().Contain(new[] { "Signal", "CoefKOption", "CoefBOption" });
            });
        }

        /// <summary>
        /// Selects the first row, fixes its first point, which puts the default coefficients in the
        /// device, selects the second row and returns the device's bank once no row runs its preset work.
        /// </summary>
        private static async Task<List<(int, int, int, double)>> LeaveTheFirstRow(GridViewModel grid,
            CalibrationUtilityTool.CommonObject.Device device)
        {
            var rows = grid.Rows.Cast<GridRowViewModel>().ToList();
            async Task Settled()
            {
                // Waits at most 250 × 20 ms = 5 s for no row to be suspended; after that it
                // carries on without failing.
                for (var i = 0; i < 250 && rows.Any(r => r.IsSuspend); i++) await Task.Delay(20);
            }

            grid.CurrentRow = rows[0];
            await Settled();
            // Writes the row's default coefficients (1f from P) into the device.
            await rows[0].SetDefCoefficient();
            // Leaving the row is what should restore the bank values it replaced.
            grid.CurrentRow = rows[1];
            await Settled();
            // Each tuple is device, channel, coefficient number and value, as read from the bank.
            return await ModuleTests.ReadAll(ModuleTests.Module.CreateCalibrationUtility(device));
        }

        [Fact]
        public async Task SwitchingRows_PutsTheOldCoefficientsBackInTheDevice()
        {
            // Bank entries for device 0, channels 0 and 1, K and B; hr:10 feeds the preset and
            // hr:20 the signal.
            using var mx = new Mx210("cal:0.0.0=1.1", "cal:0.0.1=0.3", "cal:0.1.0=1.2", "cal:0.1.1=0.4", "hr:10=f32:5", "hr:20=f32:2");
            var device = mx.CreateDevice();
            var grid = BuildGrid(CaseFile(TypeDirectionIO.Input, "ReferenceSignal"), TypeDirectionIO.Input, "ReferenceSignal", device, out _);

            (await LeaveTheFirstRow(grid, device)).Select(p => Math.Round(p.Item4, 3))
                .Should().Equal(1.1, 0.3, 1.2, 0.4);
        }

        /// <summary>
        /// A case the editor makes from the device map, saved and read back, loads in the module
        /// against the MX210 stand-in; the row of channel 2 fixes its two check points from the
        /// signal, calculates K and B and writes them into the device's bank. Channel 1's row, left
        /// after a fixed point, puts the device's old coefficients back, though the case has no
        /// channel preset.
        /// </summary>
        [Fact]
        public async Task CaseEditor_MakesACaseThatTheModuleCalibrates()
        {
            var signal = new ModbusRegister { ValueType = "Float", ModbusReadCommand = ModbusReadCommand.ReadMultipleHoldings, BaseAddress = 20, StepAddress = 2, Length = 2 };
            var map = new ConfigurationMap();
            // Map device Number 1 and parameter Numbers 0 (K) and 1 (B) become the DEV and PAR
            // fields of the access codes.
            map.Devices.Add(new MapDevice
            {
                Direction = "Input", Number = 1, Channels = 2, CheckPoints = 2, Strategies = { "ReferenceSignal" },
                ParameterGroups = { new MapGroup { Name = "U", Unit = "mV", Signal = signal,
                    Parameters = { new MapParameter { Number = 0, Type = "K" }, new MapParameter { Number = 1, Type = "B" } } } }
            });
            var vm = ViewModelSource.Create(() => new CaseMainViewModel(ConfigurationCase.CreateCase(), map));
            vm.ChannelContent.InputDirectionChannel.Checked = true; // and with it its parameter U
            vm.CaseContent.InputStrategies.SelectedId = "ReferenceSignal";
            // Check point values 0 and 10 become the references of the row's two points.
            vm.CalibrationContent.Rows.Single().CheckPoints[1].Value = 10;
            // The tooltip must mention the count of two check points.
            vm.GetConfiguration().Tooltip.Should().Contain("(2 точк.)");
            // Device 1 holds both channels' K and B; the device 0 entry is a bank entry outside
            // this case.
            using var mx = new Mx210("cal:0.0.0=0", "cal:1.0.0=1.5", "cal:1.0.1=0.25", "cal:1.1.0=1", "cal:1.1.1=0");
            var device = mx.CreateDevice();

            // The editor's case also goes through a file round trip before the module loads it.
            var grid = BuildGrid(ReadBack(vm.GetConfiguration()), TypeDirectionIO.Input, "ReferenceSignal", device, out _);
            (await LeaveTheFirstRow(grid, device)).Should().Contain(new[] { (1, 0, 0, 1.5), (1, 0, 1, 0.25) });

            // The second row, channel 1 of device 1.
            var row = (GridRowViewModel)grid.Rows[1];
            // Signals 1 and 6 go to the points with references 0 and 10.
            foreach (var (point, x) in row.CheckPoints.Zip(new[] { 1.0, 6.0 }))
            {
                point.IsBusy = true; // its fix button; then the polled signal
                // Five equal readings per point fix it as steady.
                for (var i = 0; i < 5; i++) row.Signal.SetSignal(x);
            }
            (await row.WriteCoefficients()).Should().BeTrue();

            (await ModuleTests.ReadAll(ModuleTests.Module.CreateCalibrationUtility(device)))
                .Should().Equal((0, 0, 0, 0.0), (1, 0, 0, 1.5), (1, 0, 1, 0.25), (1, 1, 0, 2.0), (1, 1, 1, -2.0));
        }
    }
}
