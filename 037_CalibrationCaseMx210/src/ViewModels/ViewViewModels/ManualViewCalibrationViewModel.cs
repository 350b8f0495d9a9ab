/*
 * Turns a parameter container into a read-only DataTable and marks itself visible. Each entry gets
 * a running number, a formatted device/channel/parameter label and its value.
 */
using System.Data;
using CalibrationCaseCommon.Properties;
using CalibrationCaseMx210.Model;
using DevExpress.Mvvm.DataAnnotations;

namespace CalibrationCaseMx210.ViewModels.ViewViewModels
{
    [POCOViewModel]
    public class ManualViewCalibrationViewModel : ViewCalibrationViewModelBase
    {
        public ManualViewCalibrationViewModel(CalibrationParameterContainer calibration)
        {
            IsVisible = true;
            CalibrationParamaters = CreateTable(calibration);
        }

        private DataTable CreateTable(CalibrationParameterContainer calibration)
        {
            
            var tb = new DataTable();
            InitColumns(tb);

            // Numbers start at 1 and advance for every parameter, even one whose row is skipped,
            // so the third parameter is shown as 3.
            var index = 1;
            foreach (var parameter in calibration.Parameters)
            {
                DataRow row = ParameterInfoCreation(tb, parameter, index);
                if (row != null)
                {
                    tb.Rows.Add(row);
                }
                index++;
            }

            return tb;
        }

        private void InitColumns(DataTable table)
        {
            // Column names come from shared resources and are reused as keys when filling rows.
            table.Columns.AddRange(new []
                {new DataColumn(Resources.CalibrationGridColumnNumber_Txt), new DataColumn(Resources.CalibrationGridColumnParameter_Txt),
                    new DataColumn(Resources.CalibrationGridColumnValue_Txt)});

            // Values can still be written below because each row is filled while detached, before
            // Rows.Add, and DataTable checks read-only columns only on rows already in the table.
            foreach (DataColumn column in table.Columns)
            {
                column.ReadOnly = true;
            }
        }

        private DataRow ParameterInfoCreation(DataTable table, CalibrationParameter calibrationParameter, int index)
        {
            var row = table.NewRow();

            row[Resources.CalibrationGridColumnNumber_Txt] = index;
            // The resource format receives device, channel and parameter as its first, second and
            // third arguments.
            row[Resources.CalibrationGridColumnParameter_Txt] = string.Format(CalibrationCaseMx210.Properties.Resources.CalibrationAttributeTxt, calibrationParameter.Device, calibrationParameter.Channel, calibrationParameter.Parameter);
            row[Resources.CalibrationGridColumnValue_Txt] = calibrationParameter.Value;

            return row;
        }
    }
}
