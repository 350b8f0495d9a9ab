using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration.Communications;
using Calibration.Configuration.DataTypes;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap.DataTypes;
using Calibration.DeviceMap.Models.Communication;
using CalibrationCaseToolMx210.Properties;

namespace CalibrationCaseToolMx210.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// Дерево калибровки: device → channel → calibrated parameter → its signal (the map's signal
        /// register of the channel) and coefficients. Each coefficient of the map (K, or B for type "B")
        /// is read and written through the value register, after its access code (a preset child) is
        /// written to the access register.
        /// </summary>
        /// <param name="service">Сервис калибровки, whose devices and parameters are taken</param>
        private IEnumerable<Node> GetCalibrationNodes(CalibrationService service)
        {
            var nodes = new List<Node>();
            foreach (var cd in service.Devices.Where(e => e.Parameters.Any()))
            {
                var d = _devMap.Devices.First(e => e.Number == cd.Number && e.Direction == cd.Direction.ToString());
                var catDev = new CatalogDevice(nodes.GetNextId(), 0) { Name = string.Format(Resources.NodeDevice, d.Number), Number = d.Number, CalibrationDevice = cd };
                nodes.Add(catDev);
                for (var ch = 0; ch < d.Channels; ch++)
                {
                    var catCh = new CatalogChannel(nodes.GetNextId(), catDev.TreeId) { Name = string.Format(Resources.NodeChannel, ch + 1), Number = ch };
                    nodes.Add(catCh);
                    foreach (var cp in cd.Parameters)
                    {
                        var catPar = new CatalogParameter(nodes.GetNextId(), catCh.TreeId) { Name = cp.Configuration.Name, CalibrationParameter = cp };
                        nodes.Add(catPar);
                        var group = d.ParameterGroups.FirstOrDefault(g => g.Name == cp.Configuration.Name);
                        if (group == null)
                            continue;
                        nodes.Add(NamedParameter(group.Signal, "Signal", nodes.GetNextId(), catPar.TreeId, 0f, ch, new SignalOption()));
                        // Сегменты: the n-th coefficient of a type belongs to segment n.
                        foreach (var typeGroup in group.Parameters.GroupBy(p => p.Type == "B"))
                        {
                            var segment = 1;
                            foreach (var prm in typeGroup.OrderBy(p => p.Number))
                            {
                                var option = typeGroup.Key ? (CoefOption)new CoefBOption { Segment = segment } : new CoefKOption { Segment = segment };
                                var coef = NamedParameter(Register(caibrationValueRegistry, ConfigValueType.Float), prm.Type, nodes.GetNextId(), catPar.TreeId,
                                    typeGroup.Key ? 0f : 1f, 0, option);
                                nodes.Add(coef);
                                nodes.Add(NamedParameter(Register(caibrationAccessRegistry, ConfigValueType.UInt32), "Access", nodes.GetNextId(), coef.TreeId,
                                    (uint)GetAccessCode(d.Number, ch, prm.Number), 0, new PresetOption(false)));
                                segment++;
                            }
                        }
                    }
                }
            }

            return nodes;
        }

        /// <summary>
        /// Узел регистра: a parameter named after what it is, with one option.
        /// </summary>
        private static Parameter NamedParameter(ModbusRegister reg, string name, int id, int parId, object value, int regIdx, NodeOption option)
        {
            var p = reg.RegistryToParameter(id, parId, value, regIdx, new List<NodeOption> { option });
            p.Name = name;
            return p;
        }

        /// <summary>
        /// Регистр калибровки: two holding registers at the given address.
        /// </summary>
        private static ModbusRegister Register(ushort address, ConfigValueType valueType)
        {
            return new ModbusRegister
            {
                RegisterType = TypeRegister.DefaultValue,
                ValueType = valueType.ToString(),
                DesiredView = DesiredView.Dec.ToString(),
                ModbusReadCommand = ModbusReadCommand.ReadMultipleHoldings,
                ModbusWriteCommand = ModbusWriteCommand.WriteMultipleHoldings,
                BaseAddress = address,
                Length = 2
            };
        }
    }
}
