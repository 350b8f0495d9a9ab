/*
 * Drives the case view models against a fake device. CreateRow builds one grid row with a signal,
 * a K and a B for segment 1 over check points with given reference values, and gives the same
 * FakeCommunication both device roles. Fix marks a point busy and then runs one Polling per
 * reading, so readings must be queued one per poll. The tests cover fixing steady points and
 * writing K and B, rejecting a fluctuating signal, and the log view's switch between instructions
 * and log entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Calibration.Configuration.Communications;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation;
using CalibrationCalculation.Factories;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.LoggingViewModels;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.Communication;
using CalibrationUtilityTool.CommonObject.ConfigurationClasses;
using CalibrationUtilityTool.CommonObject.ValueTypes;
using DevExpress.Mvvm.POCO;
using FluentAssertions;
using Xunit;
using CommonParameter = CalibrationUtilityTool.CommonObject.ConfigurationClasses.Parameter;
using Parameter = Calibration.Configuration.TreeNodes.Parameter;

namespace Calibration.Tests
{
    public class CaseCommonTests
    {
        /// <summary>
        /// Test double of the host's device communication: serves queued signal values and keeps what is written.
        /// </summary>
        private class FakeCommunication : IDeviceCommunication, IParameterConvertor
        {
            /// <summary>
            /// Each ReadParametersValues call dequeues one value per requested parameter, so each
            /// poll needs one queued value; an empty queue makes Dequeue throw
            /// InvalidOperationException.
            /// </summary>
            public readonly Queue<double> Signal = new Queue<double>();
            /// <summary>
            /// Keyed by parameter name; writing the same name again overwrites the earlier value,
            /// so the test sees only the last write.
            /// </summary>
            public readonly Dictionary<string, object> Written = new Dictionary<string, object>();

            /// <summary>
            /// Carries nothing but the communication id copied from the node.
            /// </summary>
            private class Link : IParametersCommunication { public Guid Id { get; set; } }

            /// <summary>
            /// Every converted parameter is typed Double and starts from the node's default value.
            /// </summary>
            public CommonParameter Convert(Parameter p) => new CommonParameter(p.Name, ElementType.Double, new Link { Id = p.Communication.Id }, p.DefaultValue);

            /// <summary>
            /// ToDictionary enumerates the parameters once, dequeuing in that order.
            /// </summary>
            public Task<Dictionary<CommonParameter, object>> ReadParametersValues(IEnumerable<CommonParameter> parameters) =>
                Task.FromResult(parameters.ToDictionary(p => p, p => (object)Signal.Dequeue()));

            public Task<ReadWriteResult> WriteParameters(IEnumerable<CommonParameter> parameters)
            {
                foreach (var p in parameters) Written[p.Name] = p.Value;
                // The result is built from the same parameters that were recorded.
                return Task.FromResult(new ReadWriteResult(parameters));
            }

            /// <summary>
            /// Always reports the device online, so no row waits on connectivity.
            /// </summary>
            public Task<bool> CheckIsOnline() => Task.FromResult(true);
            /// <summary>
            /// Throws NotSupportedException; a test that reaches rereading fails.
            /// </summary>
            public Task<Device> RereadDevice(string password, CancellationToken cancellationToken) => throw new NotSupportedException();
            public Dictionary<string, IDeviceService> AvailableServices { get; } = new Dictionary<string, IDeviceService>();
            /// <summary>
            /// Returns null for every service type.
            /// </summary>
            public T GetService<T>() where T : class => null;
        }

        /// <summary>
        /// Parent 0 and type "Float"; the single option decides the node's role: signal, or K or B
        /// of a segment.
        /// </summary>
        private static Parameter Param(int id, string name, NodeOption option)
        {
            var p = new Parameter(id, 0, "Float") { Name = name, Communication = new ModbusCommunication() };
            p.Options.Add(option);
            return p;
        }

        /// <summary>
        /// One check point view model is made per reference value.
        /// </summary>
        private static (GridRowViewModel row, FakeCommunication com) CreateRow(params double[] references)
        {
            var com = new FakeCommunication();
            // Only the logger is supplied; the other UI arguments are null.
            var ui = new CalibrationCaseUi(null, null, new CaseLogger(), null);
            var points = references.Select((r, i) =>
            {
                var cp = ViewModelSource.Create(() => new CheckPointViewModel(ui, "U"));
                // Indices start at 1, which is why point [1]'s fix caption is expected to contain
                // "2".
                cp.Index = i + 1;
                // The reference value this point maps its fixed signal onto.
                cp.MeasuringValue = r;
                return cp;
            }).ToList();
            var segment = ViewModelSource.Create(() => new CalibrationViewModel());
            // Index 1 matches Segment = 1 on the K and B options.
            segment.Index = 1;
            var values = new List<Parameter> { Param(1, "Signal", new SignalOption()), Param(2, "K", new CoefKOption { Segment = 1 }), Param(3, "B", new CoefBOption { Segment = 1 }) };
            // No generic parameters; CustomAlgorithm is the K·x + B fit checked in
            // CalculationTests.
            var row = ViewModelSource.Create(() => new GridRowViewModel(1, new List<Parameter>(), values, new List<CalibrationViewModel> { segment },
                points, new Device("MX210", com, com), ui, new AlgorithmFactory().GetInstance(TypeAlgorithm.CustomAlgorithm)));
            return (row, com);
        }

        /// <summary>
        /// Fixes a check point as the fix command does: sampling starts and each poll feeds it a reading.
        /// </summary>
        private static async Task Fix(GridRowViewModel row, FakeCommunication com, int point, params double[] readings)
        {
            // Per the summary, setting IsBusy is what starts sampling, before any reading arrives.
            row.CheckPoints[point].IsBusy = true;
            foreach (var r in readings)
            {
                com.Signal.Enqueue(r);
                // Each poll reads the single value just queued.
                await row.Polling(CancellationToken.None);
            }
        }

        [Fact]
        public async Task GridRow_FixesSteadyPoints_CalculatesAndWritesCoefficients()
        {
            var (row, com) = CreateRow(10, 20);
            row.CheckPoints[1].PointFixed.Title.Should().Contain("2"); // the caption names its own point

            // Five equal readings per point count as steady.
            await Fix(row, com, 0, 4, 4, 4, 4, 4);
            await Fix(row, com, 1, 9, 9, 9, 9, 9);

            // (4,10) and (9,20): K = 2, B = 2.
            row.CalibrationStatus.Status.Should().Be(CalibrationStatus.Calculated);
            (await row.WriteCoefficients()).Should().BeTrue();
            // Worked: (4,10) and (9,20) give K = (20 - 10) / (9 - 4) = 2 and B = 10 - 2·4 = 2. The
            // exact dictionary also shows that the signal parameter is not written.
            com.Written.Should().BeEquivalentTo(new Dictionary<string, object> { ["K"] = 2.0, ["B"] = 2.0 });
            row.CalibrationStatus.Status.Should().Be(CalibrationStatus.Written);
        }

        [Fact]
        public async Task GridRow_UnsteadySignal_IsRejectedWithSignalUnstable()
        {
            var (row, com) = CreateRow(10, 20);
            FixedErrorEventArgs error = null;
            // error stays null if the event never fires, and the access below then throws
            // NullReferenceException, failing the test.
            row.CheckPoints[0].FixedError += (s, e) => error = e;

            // Readings alternate between 100 and 102, which must be judged unstable.
            await Fix(row, com, 0, 100, 102, 100, 102, 100);

            error.Error.Should().Be(TypeFixedError.SignalUnstable);
            row.CheckPoints[0].Fixed.Should().BeFalse();
            // A rejected point also moves the whole row to the Error status.
            row.CalibrationStatus.Status.Should().Be(CalibrationStatus.Error);
        }

        [Fact]
        public void CaseLogging_SwitchesBetweenInstructionsAndLog()
        {
            var logger = new CaseLogger();
            var logging = ViewModelSource.Create(() => new CaseLoggingViewModel(logger));
            // The first message is pushed as Information; the second uses PushMessage's default
            // type.
            logger.PushMessage("give signal", TypeCaseLog.Information);
            logger.PushMessage("coefficient written");

            // Setting IsCheckLog shows only the second message; IsCheckInstruction then shows only
            // the first.
            logging.IsCheckLog = true;
            logging.JournalContent.Journal.Select(m => m.Message).Should().Equal("coefficient written");
            logging.IsCheckInstruction = true;
            logging.JournalContent.Journal.Select(m => m.Message).Should().Equal("give signal");
        }
    }
}
