/*
 * Hands out one shared, lock-guarded serial port per port name, built from a device's connection
 * settings. GetSerialPortConnection picks the settings, then creates or reuses the matching
 * ConcurrentSerialPort. Callers must pair each OpenAsync with one Close: OpenAsync waits for the
 * lock before opening, and Close shuts the port before letting the next caller in.
 */
using System.Collections.Concurrent;
using System.IO.Ports;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Connection;

namespace GraphicsUtility.SerialConnection.Services
{
    public class SerialConnectionService : ISerialConnectionService, IDisposable
    {
        /// <summary>
        /// Keyed by port name, so devices on the same port share one wrapper and one lock.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentSerialPort> _ports = new ConcurrentDictionary<string, ConcurrentSerialPort>();

        public ConcurrentSerialPort GetSerialPortConnection(DeviceModel deviceModel)
        {
            var connectionData = GetSerialConnectionSettings(deviceModel);
            var key = connectionData.SerialPort;
            // The first device to ask for a port fixes its baud rate, parity, data bits and stop
            // bits; later devices naming the same port get that same instance whatever their own
            // values are.
            return _ports.GetOrAdd(key, _ => new ConcurrentSerialPort(key, connectionData.BaudRate, connectionData.Parity, connectionData.DataBits, connectionData.StopBits));
        }

        private static SerialDeviceConnectionSettings GetSerialConnectionSettings(DeviceModel deviceModel)
        {
            // Settings of any other type fall back to serial settings built from the address
            // alone.
            return deviceModel.DeviceConnectionSettings as SerialDeviceConnectionSettings ??
                new SerialDeviceConnectionSettings(deviceModel.DeviceConnectionSettings.Address);
        }

        public void Dispose()
        {
            foreach (var port in _ports)
            {
                port.Value.Dispose();
            }
        }
    }

    public interface ISerialConnectionService
    {
        public ConcurrentSerialPort GetSerialPortConnection(DeviceModel deviceModel);
    }

    public class ConcurrentSerialPort : IDisposable
    {
        private readonly Semaphore _sync;
        public SerialPort SerialPort { get; }

        public ConcurrentSerialPort(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // A count of one of one makes this a single-holder lock, named after the port.
            // Named (system-wide) semaphores exist only on Windows; elsewhere the lock is in-process.
            _sync = new Semaphore(1, 1, OperatingSystem.IsWindows() ? portName + "Sync" : null);
            SerialPort = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        public async Task OpenAsync()
        {
            // Blocks the calling thread until the current holder calls Close.
            _sync.WaitOne();
            try
            {
                SerialPort.Open();
            }
            catch
            {
                _sync.Release();
                throw;
            }
        }

        public void Close()
        {
            // The port is closed before the lock is released, so the next caller finds it closed
            // and can open it.
            SerialPort.Close();
            _sync.Release();
        }

        public void Dispose()
        {
            SerialPort.Close();
            SerialPort.Dispose();
            _sync.Dispose();
        }
    }
}
