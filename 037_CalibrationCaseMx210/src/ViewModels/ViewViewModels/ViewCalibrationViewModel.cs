/*
 * Builds a read-only DataTable of stored calibration values for the devices of one I/O direction.
 * When there are no such devices, IsVisible is false and the table stays empty, without columns.
 * Otherwise InitColumns adds a channel column plus one column per device parameter group, named
 * "deviceNumber:groupName". ParameterInfoCreation then fills one row per channel index, up to the
 * largest channel count among those devices, looking each value up by device, 0-based channel and
 * parameter number. Both methods resolve group names and order devices the same way, so the cell
 * names they build match the columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using Calibration.DeviceMap.Models;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.Properties;
using CalibrationUtilityTool.CommonTools;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ViewViewModels
{
    /// <summary>
    ///     ViewModel для просмотра калибровок
    /// </summary>
    [POCOViewModel]
    public class ViewCalibrationViewModel : ViewCalibrationViewModelBase
    {
        public ViewCalibrationViewModel(ConfigurationMap map, CalibrationParameterContainer calibration, TypeDirectionIO direction)
        {
            CalibrationParamaters = CreateTable(map, calibration, direction);
        }

        private DataTable CreateTable(ConfigurationMap map, CalibrationParameterContainer calibration, TypeDirectionIO direction)
        {
            var table = new DataTable();
            // Devices are matched by comparing their Direction string with the enum member's name.
            var directionDevices = map.Devices.Where(d => d.Direction == direction.ToString()).ToList();

            IsVisible = directionDevices.Any();

            if (!directionDevices.Any())
                return table;

            InitColumns(table, directionDevices);

            // The row count is the largest Channels value. For example, devices with 4 and 8
            // channels give 8 rows, and cells for channels a device lacks find no parameter.
            for (var ch = 0; ch < directionDevices.Max(d => d.Channels); ch++)
            {
                var row = ParameterInfoCreation(table, ch, directionDevices, calibration.Parameters);
                if (row != null)
                    table.Rows.Add(row);
            }

            return table;
        }

        private void InitColumns(DataTable table, IEnumerable<Device> devices)
        {
            // The first column holds the channel number and is named by the ChannelTxt resource,
            // the same key ParameterInfoCreation writes to.
            table.Columns.AddRange(new[] {new DataColumn(Resources.ChannelTxt)});
            foreach (var device in devices.OrderBy(e => e.Number))
            {
                foreach (var group in device.ParameterGroups)
                {
                    var groupName = group.Name;
                    try
                    {
                        // Falls back to the raw group name when the lookup throws.
                        // ParameterInfoCreation repeats this exactly so its cell names match these
                        // columns. The device number keeps the names of like devices apart.
                        groupName = ResourceHelper.GetResourceLookup(typeof(CalibrationCaseCommon.Properties.Resources), group.Name);
                    }
                    catch (Exception) { }
                    // The device number goes into the column name only. For example, a group on
                    // device 2 becomes column "2:" plus the resolved group name, and its Caption
                    // is the bare group name.
                    table.Columns.Add(new DataColumn(string.Format("{0}:{1}", device.Number, groupName)) { Caption = groupName });
                }
            }
            // Every column, the channel column included, is marked read-only.
            foreach (DataColumn col in table.Columns)
                col.ReadOnly = true;
        }

        private DataRow ParameterInfoCreation(DataTable table, int ch, IEnumerable<Device> devices, List<CalibrationParameter> calibrationParameters)
        {
            var row = table.NewRow();

            // The channel is shown 1-based, while ch stays 0-based for the parameter lookup.
            row[Resources.ChannelTxt] = ch + 1;
            foreach (var device in devices.OrderBy(e => e.Number))
            {
                foreach (var group in device.ParameterGroups)
                {
                    var groupName = group.Name;
                    try
                    {
                        groupName = ResourceHelper.GetResourceLookup(typeof(CalibrationCaseCommon.Properties.Resources), group.Name);
                    }
                    catch (Exception) { }
                    // Every parameter of a group writes to the same cell, so the value that
                    // remains is the one for the group's last parameter.
                    foreach (var parameter in group.Parameters)
                    {
                        row[string.Format("{0}:{1}", device.Number, groupName)] = GetCalibrationParameterValue(calibrationParameters, device.Number, ch, parameter.Number);
                    }
                }
            }
            return row;
        }

        /// <summary>
        /// Returns the Value of the first parameter matching device, channel and parameter number,
        /// or null when none matches.
        /// </summary>
        private double? GetCalibrationParameterValue(List<CalibrationParameter> calibrationParameters, int device, int channel, int parameter)
        {
            var parameters = calibrationParameters.Where(p => p.Device == device && p.Channel == channel && p.Parameter == parameter).ToList();
            if (parameters.Any())
                return parameters.First().Value;
            return null;
        }
    }
}
