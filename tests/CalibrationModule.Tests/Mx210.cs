using System;
using System.Diagnostics;
using System.Net;
using Adjustment.CommonCommunication.Communications;
using Adjustment.CommonCommunication.Factories;
using CalibrationUtilityTool.CommonObject;

namespace CalibrationModule.Tests
{
    /// <summary>
    /// The MX210 device stand-in (stubs/devices/Mx210Device) on a free port of 127.0.0.1; it stops
    /// when its standard input closes.
    /// </summary>
    public sealed class Mx210 : IDisposable
    {
        private readonly Process _process;

        public Mx210(params string[] entries)
        {
            var dll = typeof(Mx210Device.Mx210Slave).Assembly.Location;
            var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.ArgumentList.Add(dll);
            info.ArgumentList.Add("--tcp");
            info.ArgumentList.Add("0");
            foreach (var e in entries) info.ArgumentList.Add(e);
            _process = Process.Start(info);
            var line = _process.StandardOutput.ReadLine() ?? throw new InvalidOperationException("device did not start");
            Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public int Port { get; }

        /// <summary>The device as the calibration tool creates it: Modbus TCP through 001.</summary>
        public Device CreateDevice() =>
            DeviceFactory.CreateDevice(new TcpPortDeviceCommunicationSettings(IPAddress.Loopback, Port), "Modbus TCP");

        public void Dispose()
        {
            _process.StandardInput.Close();
            if (!_process.WaitForExit(3000)) _process.Kill();
            _process.Dispose();
        }
    }
}
