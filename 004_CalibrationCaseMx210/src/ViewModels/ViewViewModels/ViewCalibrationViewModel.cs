/*
 * Builds a read-only DataTable of stored calibration values for every device in one I/O direction.
 * Each row is a channel, and each further column is one parameter of one device. Column names
 * combine the device number with resource-looked-up group and type names. Cells are filled by
 * matching device, channel and parameter numbers against the calibration container's entries, and
 * a cell is null when no entry matches. IsVisible records whether any device has the requested
 * direction.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CalibrationCaseCommon.Extensions;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.Properties;
using CalibrationUtilityTool.CommonTools;
using DevExpress.Mvvm.DataAnnotations;
using TypeDirectionIO = Calibration.Configuration.TreeNodes.TypeDirectionIO;
using Calibration.DeviceMap;
using Calibration.DeviceMap.Models;

namespace CalibrationCaseMx210.ViewModels.ViewViewModels
{
    [POCOViewModel]
    public abstract class ViewCalibrationViewModelBase
    {
        protected ViewCalibrationViewModelBase()
        {

        }

        /// <summary>
        /// Filled once by the derived constructor and read by the view.
        /// </summary>
        public DataTable CalibrationParamaters { get; protected set; }
        public virtual string HeaderTable { get; set; }
        public virtual bool IsVisible { get; set; }

    }

    [POCOViewModel]
    public class ViewCalibrationViewModel : ViewCalibrationViewModelBase
    {
        public ViewCalibrationViewModel(ConfigurationMap map,
            CalibrationParameterContainer calibration,
            TypeDirectionIO direction)
        {
            // CreateTable also sets IsVisible as a side effect.
            CalibrationParamaters = CreateTable(map, calibration, direction);
        }

        /// <summary>
        /// Declared again here, and this is the property CreateTable assigns.
        /// </summary>
        public virtual bool IsVisible { get; set; }

        private DataTable CreateTable(ConfigurationMap map,
            CalibrationParameterContainer calibration,
            TypeDirectionIO direction)
        {
            var table = new DataTable();

            // Devices match when their Direction string equals the enum member's name.
            var devices =
                map.Devices.Where(d => d.Direction == direction.ToString()).ToList();

            IsVisible = devices.Any();

            if (devices.Any())
            {
                // With no matching device, the returned table has no columns and no rows.
                InitColumns(table, devices);

                // Rows run from channel 0 to the largest Channels value minus one. For example,
                // devices with 4 and 8 channels give 8 rows, and the 4-channel device's cells in
                // rows 5 to 8 are looked up like any other.
                for (var ch = 0; ch < devices.Max(d=>d.Channels); ch++)
                {
                    var row = ParameterInfoCreation(table, ch, devices, calibration.Parameters);
                    if (row != null)
                    {
                        table.Rows.Add(row);
                    }
                }
            }

            return table;
        }

        private void InitColumns(DataTable table, IEnumerable<Device> devices)
        {
            // The channel column is keyed by Resources.ChannelTxt, the same key
            // ParameterInfoCreation writes to.
            table.Columns.AddRange(new[]
            {
                new DataColumn(Resources.ChannelTxt)
            });

            foreach (var dev in devices.OrderBy(e => e.Number))
            {
                foreach (var pgr in dev.ParameterGroups)
                {
                    foreach (var prm in pgr.Parameters)
                    {
                        // Column names must match exactly those built in ParameterInfoCreation.
                        // Both iterate devices by Number in the same nesting and use the same
                        // format. A duplicate name makes DataColumnCollection.Add throw.
                        table.Columns.Add(new DataColumn(string.Format("{0}:{1}", dev.Number, GetParameterColumnName(pgr, prm)))
                        {
                            // The caption omits the parameter number and device prefix that the
                            // name carries.
                            Caption = GetParameterColumnCaption(pgr, prm)
                        });
                    }
                }
            }

            // установка режима только чтение для всех колонок
            foreach (DataColumn column in table.Columns)
            {
                column.ReadOnly = true;
            }
        }

        /// <summary>
        /// A failure or empty result from the group lookup falls back to the raw group name. The
        /// type lookup is not guarded, so its exceptions propagate.
        /// </summary>
        private string GetParameterColumnCaption(ParameterGroup pg, Parameter p)
        {
            var pgn = string.Empty;
            try
            {
                pgn = ResourceHelper.GetResourceLookup(typeof (Resources), pg.Name);
            }
            catch (System.Exception)
            { }
            
            var pgns = string.IsNullOrEmpty(pgn) ? pg.Name : pgn;
            return string.Format("{0} {1}", pgns, ResourceHelper.GetResourceLookup(typeof (Resources), p.Type.ToString()));
        }

        private string GetParameterColumnName(ParameterGroup pg, Parameter p)
        {
            var pgn = string.Empty;
            try
            {
                pgn = ResourceHelper.GetResourceLookup(typeof (Resources), pg.Name);
            }
            catch (System.Exception)
            {
            }
            
            var pgns = string.IsNullOrEmpty(pgn) ? pg.Name : pgn;
            // The parameter number is shown 1-based. With device 3, group lookup X, type lookup Y
            // and Number 0, the column name becomes "3:X Y1" and the caption "X Y".
            return string.Format("{0} {1}{2}", pgns, ResourceHelper.GetResourceLookup(typeof (Resources), p.Type.ToString()), p.Number + 1);
        }

        private DataRow ParameterInfoCreation(DataTable table, int ch,
            IEnumerable<Device> devices,
            List<Model.CalibrationParameter> calibrationParameters)
        {
            var row = table.NewRow();
            // The Channel column shows ch + 1, while lookups use the 0-based ch.
            row[Resources.ChannelTxt] = ch + 1;
            foreach (var dev in devices.OrderBy(e => e.Number))
            {
                foreach (var pgr in dev.ParameterGroups)
                {
                    foreach (var prm in pgr.Parameters)
                    {
                        var colName = string.Format("{0}:{1}", dev.Number, GetParameterColumnName(pgr, prm));
                        // Passes the 0-based prm.Number, even though the column name shows Number
                        // + 1.
                        row[colName] = GetCalibrationParameterValue(calibrationParameters, dev.Number, ch,prm.Number);
                    }
                }
            }

            return row;
        }

        private double? GetCalibrationParameterValue(List<Model.CalibrationParameter> calibrationParameters, int device, int channel, int parameter)
        {
            // If several entries share device, channel and parameter, only the first in list order
            // is used.
            var calibs = calibrationParameters.Where(p => p.Device == device && p.Channel == channel && p.Parameter == parameter)
                .ToList();
            if (calibs.Any())
            {
                // Rounded to six significant digits for display.
                return calibs.First().Value.RoundToSignificantDigits(6);
            }

            return null;
        }
    }
}
