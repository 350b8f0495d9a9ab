/*
 * Supplies parameter values for test devices: a device qualifies only if it is a TestDeviceModel,
 * and every read succeeds at once with the clock's current millisecond as its value.
 */
using GraphicsUtility.Models.Device;
using GraphicsUtility.Models.Parameters.ParameterValues;
using GraphicsUtility.Models.Parameters;
using GraphicsUtility.Services.Parameter;
using GraphicsUtility.TestProtocol.Models;
using ElementType = GraphicsUtility.Models.Parameters.ElementType;

namespace GraphicsUtility.TestProtocol.Services
{
    public class TestParameterValueResolver : IParameterValueResolver
    {
        public bool CanResolveForDevice(DeviceModel deviceModel)
        {
            // A null device also gives false, because the as-cast yields null.
            return (GetTypedDevice(deviceModel) is not null);
        }
        /// <summary>
        /// The device type is not checked here, and the returned task is already completed.
        /// </summary>
        public Task<GetParameterValueResult> GetValue(DeviceModel deviceModel, ParameterModel parameterModel)
        {
            var randomDouble = GetRandomDouble();
            var parameterValue = new DoubleParameterValue(randomDouble, -1, "");
            var result = new GetParameterValueResult(deviceModel.Id, parameterModel.Id, parameterValue, GetParameterValueStatus.Success, string.Empty);
            return Task.FromResult(result);
        }
        private static double GetRandomDouble()
        {
            // This is the millisecond part of local time, from 0 to 999; for example, 12:00:05.437
            // gives 437.0.
            return DateTime.Now.Millisecond;
        }
        private static TestDeviceModel? GetTypedDevice(DeviceModel deviceModel)
        {
            return deviceModel as TestDeviceModel;
        }
    }
}
