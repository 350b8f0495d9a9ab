// Example host: does the calibration tool's part with the MX210 calibration module and no more.
//   CalibrationHost IP PORT [CASEFILE]   (CASEFILE: a case written by ConfigurationCaseProviderJSON)
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Adjustment.CommonCommunication.Communications;
using Adjustment.CommonCommunication.Factories;
using Calibration.Configuration;
using CalibrationCaseMx210;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using CalibrationUtilityTool.CommonResources.ViewModel;

namespace CalibrationHost
{
    public static class Program
    {
        /// <summary>
        /// Run's exceptions leave Main unwrapped, because GetAwaiter().GetResult() rethrows them
        /// rather than an AggregateException.
        /// </summary>
        [STAThread]
        public static int Main(string[] args) => Run(args).GetAwaiter().GetResult();

        private static async Task<int> Run(string[] args)
        {
            // The container covers only the assembly that holds CalibrationCaseModule. It takes
            // the first ICalibrationCaseModule export whose TypeName metadata is
            // "CalibrationCaseMx210". First throws if no export matches, and an export without a
            // TypeName entry throws on the lookup.
            var module = new CompositionContainer(new AssemblyCatalog(typeof(CalibrationCaseModule).Assembly))
                .GetExports<ICalibrationCaseModule, IDictionary<string, object>>()
                .First(e => (string)e.Metadata["TypeName"] == "CalibrationCaseMx210").Value;
            Console.WriteLine(module.Title);

            // args[0] and args[1] are parsed unchecked, so a missing argument, a bad address or a
            // non-numeric port throws before any connection is made.
            var device = DeviceFactory.CreateDevice(new TcpPortDeviceCommunicationSettings(IPAddress.Parse(args[0]), int.Parse(args[1])), "Modbus TCP");
            // The result of the online check is only stored and printed, so the calibration still
            // runs when it is false.
            device.IsDeviceOnline = await device.Communication.CheckIsOnline();
            Console.WriteLine($"online: {device.IsDeviceOnline}");

            // Without a third argument, the case file is mx210-case.txt beside the executable, not
            // in the working directory.
            var casePath = args.Length > 2 ? args[2] : Path.Combine(AppContext.BaseDirectory, "mx210-case.txt");
            var config = new ConfigurationCaseProviderJSON().ReadConfiguration(casePath);
            var util = module.CreateCalibrationUtility(device);
            // The case gets null as its first argument, along with the same device and the utility
            // made for it just above.
            var calibration = module.CreateCase(null, device, config, util);
            // The module's view has no markup that raises Loaded, so the host runs it.
            ((MainViewModelBase)((ICalibrationPlg)calibration).ViewModel).LoadedCommand.Execute(null);

            // The order is begin, save every parameter into one byte array, restore that same
            // array, then end.
            await calibration.BeginCalibration();
            var backup = await calibration.SaveAllCalibrationParameters();
            Console.WriteLine($"saved {backup.Length} bytes of calibration parameters");
            await calibration.RestoreAllCalibrationParameters(backup);
            Console.WriteLine("restored");
            calibration.EndCalibration();
            // If closing is refused, the case is never disposed and the program still returns 0.
            if (calibration.CheckPossibleToClose())
            {
                ((IDisposable)calibration).Dispose();
            }

            return 0;
        }
    }
}
