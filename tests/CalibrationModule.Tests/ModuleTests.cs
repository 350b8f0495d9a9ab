/*
 * Finds the MX210 calibration module through its MEF export and drives it against a device process
 * holding a bank of calibration coefficients. The tests cover reading every coefficient, writing
 * one as a bundle and restoring a backup, failing when the device is gone, and the manual-mode
 * grid showing coefficients and writing one row. `ReadAll` flattens a bundle read into (device,
 * channel, parameter, value) tuples in the order the utility returns them.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading.Tasks;
using CalibrationCaseCommon.Logging;
using CalibrationCaseMx210;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels;
using CalibrationCaseMx210.ViewModels.ManualGridViewModel;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using DevExpress.Mvvm.POCO;
using FluentAssertions;
using Xunit;

namespace CalibrationModule.Tests
{
    public class ModuleTests
    {
        /// <summary>
        /// Each entry is `cal:device.channel.parameter=value`. The order here is the order
        /// `ReadAll` and the grid rows are expected in.
        /// </summary>
        private static readonly string[] Bank = { "cal:0.0.0=1.5", "cal:0.0.1=-0.25", "cal:0.1.0=2", "cal:1.0.0=3" };

        /// <summary>The module as the host finds it: the MEF export with TypeName CalibrationCaseMx210.</summary>
        internal static ICalibrationCaseModule Module =>
            new CompositionContainer(new TypeCatalog(typeof(CalibrationCaseModule)))
                .GetExports<ICalibrationCaseModule, IDictionary<string, object>>()
                .Single(e => (string)e.Metadata["TypeName"] == "CalibrationCaseMx210").Value;

        /// <summary>
        /// The bundle read is cast to `CalibrationParameterContainer`, so any other return type
        /// makes this throw instead of comparing.
        /// </summary>
        internal static async Task<List<(int, int, int, double)>> ReadAll(ICalibrationParameterUtility util) =>
            ((CalibrationParameterContainer)await util.ReadAllCalibrationParameterAsBundle()).Parameters
            .Select(p => (p.Device, p.Channel, p.Parameter, p.Value)).ToList();

        [Fact]
        public async Task Utility_ReadsAndWritesAllCalibrationParameters()
        {
            using var mx = new Mx210(Bank);
            var util = Module.CreateCalibrationUtility(mx.CreateDevice());

            // Taken before any change, so that restoring it later puts back the original 2.0 for
            // (0, 1, 0).
            var backup = await util.ReadAllCalibrationParameter();
            (await ReadAll(util)).Should().Equal((0, 0, 0, 1.5), (0, 0, 1, -0.25), (0, 1, 0, 2.0), (1, 0, 0, 3.0));

            // Only (0, 1, 0) is written. Index 2 in the list is that coefficient because of the
            // order of `Bank`.
            await util.WriteCalibrationParameterAsBundle(new CalibrationParameter { Device = 0, Channel = 1, Parameter = 0, Value = 7 });
            (await ReadAll(util))[2].Should().Be((0, 1, 0, 7.0));

            // Writing the whole backup undoes the single write, which the read of index 2 then
            // shows.
            await util.WriteAllCalibrationParameter(backup);
            (await ReadAll(util))[2].Should().Be((0, 1, 0, 2.0));
        }

        [Fact]
        public async Task Utility_SavesNoBackupOfADeviceItCannotReach()
        {
            var mx = new Mx210(Bank);
            var util = Module.CreateCalibrationUtility(mx.CreateDevice());
            // The device process is stopped after the utility is created but before any read, so
            // the first read has no device to talk to.
            mx.Dispose();

            await FluentActions.Awaiting(util.ReadAllCalibrationParameter).Should().ThrowAsync<System.Exception>();
        }

        [Fact]
        public async Task ManualMode_ShowsAndWritesTheCoefficientBundle()
        {
            using var mx = new Mx210(Bank);
            var util = Module.CreateCalibrationUtility(mx.CreateDevice());
            // `ViewModelSource.Create` builds the view model so that its commands, such as
            // `LoadedCommand`, exist to execute.
            var vm = ViewModelSource.Create(() => new ManualMainViewModel(util, new CaseLogger()));

            // The load command runs before polling starts, and the grid rows are read only after
            // polling has finished.
            vm.LoadedCommand.Execute(null);
            await vm.PollingStart();

            var rows = vm.CalibrationGrid.Rows.Cast<ManualGridRowViewModel>().ToList();
            rows.Select(r => (r.CalibrationAttribute.DeviceNumber, r.CalibrationAttribute.ChannelNumber, r.CalibrationAttribute.ParameterNumber, r.CalibrationParameters[0].K.Value))
                .Should().Equal((0, 0, 0, 1.5), (0, 0, 1, -0.25), (0, 1, 0, 2.0), (1, 0, 0, 3.0));
            // Row 3 is (1, 0, 0). Its new value of 4.5 reaches the device only through
            // `WriteCoefficients`, which the bundle read then confirms.
            rows[3].CalibrationParameters[0].K.Value = 4.5;
            (await rows[3].WriteCoefficients()).Should().BeTrue();
            (await ReadAll(util))[3].Should().Be((1, 0, 0, 4.5));
        }
    }
}
