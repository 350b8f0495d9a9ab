/*
 * Describes one register entry of the device map: its value type and display view, the optional
 * read and write commands that reach it, and how its address steps from one item to the next.
 */
using Calibration.Configuration.Communications;
using Calibration.DeviceMap.DataTypes;

namespace Calibration.DeviceMap.Models.Communication
{
    /// <summary>
    /// Регистр карты: the register of item i is BaseAddress + i * StepAddress.
    /// </summary>
    public class ModbusRegister
    {
        public TypeRegister RegisterType { get; set; }

        public string ValueType { get; set; }

        public string DesiredView { get; set; }

        public ModbusReadCommand? ModbusReadCommand { get; set; }

        public ModbusWriteCommand? ModbusWriteCommand { get; set; }

        public int BaseAddress { get; set; }

        /// <summary>
        /// With BaseAddress 100 and StepAddress 2, item 3 is at 100 + 3 * 2 = 106.
        /// </summary>
        public int StepAddress { get; set; }

        public uint Length { get; set; } = 1;
    }
}
