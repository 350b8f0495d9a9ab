/*
 * Converts a device-map Modbus register into a configuration tree Parameter that carries the
 * register's value type, desired view, read and write commands and a fixed default value.
 */
using Calibration.Configuration.TreeNodes;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.ViewSettings;
using Calibration.Configuration.Communications;
using Calibration.Configuration.Enums;
using Calibration.DeviceMap.Models.Communication;
using System;
using System.Collections.Generic;

namespace CalibrationCaseToolMx210.ViewModels
{
    internal static class RegistryExtension
    {
        /// <summary>
        /// Объект регистра в объект параметра
        /// </summary>
        /// <param name="reg">Регситр конфигурационной карты</param>
        /// <param name="id">Идентификатор элемента дерева</param>
        /// <param name="parId">Идентификатор родительского элемента дерева</param>
        /// <param name="defValue">Константное значение</param>
        /// <param name="regIdx">Индекс регистра при групповом чтении/записи</param>
        /// <returns></returns>
        public static Parameter RegistryToParameter(this ModbusRegister reg, int id, int parId, object defValue, int regIdx,
            IList<NodeOption> noLst = null)
        {
            // The name is the register type's text. The address of the regIdx-th register in a
            // group is BaseAddress + regIdx * StepAddress, truncated to 16 bits by the ushort
            // cast. For example, base 100, step 2 and index 3 give 106.
            var p = new Parameter(id, parId, "")
            {
                Name = reg.RegisterType.ToString(),
                ValueType = reg.ValueType,
                DesiredView = reg.DesiredView,
                DefaultValue = defValue,
                Communication = new ModbusCommunication()
                {
                    ModbusReadCommand = reg.ModbusReadCommand,
                    ModbusWriteCommand = reg.ModbusWriteCommand,
                    Registry = (ushort)(reg.BaseAddress + regIdx * reg.StepAddress),
                    Length = reg.Length
                }
            };
            // Options are appended only when a list is passed; without one the parameter keeps
            // just its own options.
            if (noLst != null)
                p.Options.AddRange(noLst);
            return p;
        }
    }
}
