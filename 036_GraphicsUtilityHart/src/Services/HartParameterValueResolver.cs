/*
 * Reads one parameter value from a Hart device over its serial port. GetValue opens a new
 * HartCommunicationLite on the device's port and holds a named semaphore for that port while the
 * read runs. It sends the parameter's read command into the device's cache for that command, then
 * converts the returned data by element type. Once inside the try block, any failure is logged and
 * returned as an error result carrying the parameter's default value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Communication.HartLite;
using GraphicsUtility.Hart.Extensions;
using GraphicsUtility.Hart.Factories;
using GraphicsUtility.Hart.Interfaces;
using GraphicsUtility.Hart.Models;
using GraphicsUtility.Hart.Models.SharedReadBufferMessage;
using GraphicsUtility.Models.Connection;
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Extensions;
using GraphicsUtility.Services.Parameter;

namespace GraphicsUtility.Hart.Services;

public class HartParameterValueResolver : IParameterValueResolver
{
    private const string _className = nameof(HartParameterValueResolver);
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Semaphore> _portLocks = new();

    public bool CanResolveForDevice(DeviceModel deviceModel)
    {
        return deviceModel.GetTypedDevice() is not null;
    }

    public async Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel)
    {
        // This cast runs before the try block, so a device that is not a HartDeviceModel throws
        // InvalidCastException to the caller instead of producing an error result.
        var hartDevice        = (HartDeviceModel)deviceModel;
        Semaphore? semaphore  = null;
        HartCommunicationLite? hartMaster = null;

        try
        {
            hartMaster = GetHartMaster(deviceModel);
            // The semaphore is named after the port and has one slot, so every caller using the
            // same port name waits here until the previous read has closed the port. Named semaphores
            // exist only on Windows; elsewhere one in-process semaphore per port name does the same.
            semaphore  = OperatingSystem.IsWindows() ? new(1,1, $"{hartMaster.Port.PortName}Sync")
                                                     : _portLocks.GetOrAdd(hartMaster.Port.PortName, _ => new Semaphore(1, 1));

            semaphore.WaitOne();

            // A failed open throws a message-less exception, and the catch block turns it into the
            // error result.
            if (hartMaster.Open() != OpenResult.Ok)
            {
                throw new Exception();
            }

            var hartParameter  = (HartParameterModel)parameterModel;
            var communication  = GetCommunication(hartParameter);
            var data           = await communication.ReadData(hartMaster,
                                                              hartDevice.ShortAddress,
                                                              hartDevice.LongAddress,
                                                              hartParameter.ReadParameter,
                                                              SharedBufferSelector.GetBuffer(communication, hartDevice.SharedReadBuffer));

            // The converter data length is fixed at 4 bytes for every element type.
            var convertedValue = HartConverterFactory.GetConverter(hartParameter.ElementType, 4).Convert(data);
            var response       = new GetParameterValueResult(deviceModel.Id, parameterModel.Id, convertedValue);

            return response;
        }
        catch (Exception e)
        {
            var response = new GetParameterValueResult(deviceModel.Id, 
                                                       parameterModel.Id,
                                                       parameterModel.DefaultValue,
                                                       GetParameterValueStatus.Error,
                                                       e.Message);

            parameterModel.LogParameterException(e, _className, nameof(GetValue), new[] { new KeyValuePair<string, object?>("response", response) });

            return response;
        }
        finally
        {
            // The port is closed before the semaphore is released, so the next waiting caller
            // finds it free. If GetHartMaster threw, both are still null and nothing is closed or
            // released.
            hartMaster?.Close();
            semaphore?.Release();
            if (OperatingSystem.IsWindows())
                semaphore?.Dispose(); // the per-port semaphores elsewhere stay for the next read
        }
    }

    /// <summary>
    /// Connection settings that are not serial fail this cast, and GetValue catches that failure.
    /// </summary>
    private HartCommunicationLite? GetHartMaster(DeviceModel device)
    {
        var port = ((SerialDeviceConnectionSettings)device.DeviceConnectionSettings).SerialPort;

        return new HartCommunicationLite(port);
    }

    private IHartReadCommunication GetCommunication(HartParameterModel parameter)
    {
        var communication = HartReadCommunicationFactory.GetInstance(parameter.HartReadCommand);

        return communication;
    }
}
