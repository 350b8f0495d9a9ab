using System.Collections.ObjectModel;
using System.Linq;
using CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid;
using CalibrationUtilityTool.CommonTools;
using DevExpress.Mvvm.POCO;
using Res = CalibrationCaseToolMx210.Properties.Resources;

namespace CalibrationCaseToolMx210.ViewModels
{
    public partial class CalibrationViewModel
    {
        /// <summary>
        /// Строки таблицы калибровки: one row per parameter group of every device in the map, with
        /// one check-point cell per check point of the device. A row is visible while its parameter
        /// is checked on the channel panel of the owner.
        /// </summary>
        private ObservableCollection<CGridRowViewModel> GetRows()
        {
            var channels = (ParentViewModel as MainViewModel)?.ChannelContent?.Channels;
            var rows = new ObservableCollection<CGridRowViewModel>();
            foreach (var d in _map.Devices.OrderBy(e => e.Number))
            {
                CheckPointCount = d.CheckPoints;
                foreach (var pg in d.ParameterGroups)
                {
                    var row = ViewModelSource.Create(() => new CGridRowViewModel());
                    row.ShowInUi = true;
                    row.IsVisible = channels != null && channels.TryGetValue(d.Direction, out var channel) &&
                                    channel.Parameters.Any(p => p.Id == pg.Name && p.NumberDevice == d.Number && p.Checked);
                    row.Direction = new CGridLabelCellViewModel
                    {
                        Id = d.Direction,
                        Name = ResourceHelper.GetResourceLookup(typeof(Res), d.Direction + "Txt"),
                        Number = d.Number,
                        ParentViewModel = row
                    };
                    row.Parameter = new CGridLabelCellViewModel
                    {
                        Id = pg.Name,
                        Name = ResourceHelper.GetResourceLookup(typeof(Res), pg.Name),
                        Number = d.Number,
                        ParentViewModel = row
                    };
                    // Диапазон: the map names no sensor ranges, so a parameter offers its own one, in its unit.
                    row.SensorType = ViewModelSource.Create(() => new CGridSensorCellViewModel());
                    row.SensorType.ParentViewModel = row;
                    row.SensorType.Items = new[] { new SensorParameterViewModel { Id = 0, Name = row.Parameter.Name, Unit = pg.Unit, OrigUnit = pg.Unit, ParentViewModel = row.SensorType } }.ToList();
                    row.CheckPoints = Enumerable.Range(1, d.CheckPoints).Select(n =>
                    {
                        var cp = ViewModelSource.Create(() => new CGridValueColumnViewModel());
                        cp.Number = n;
                        cp.ParentViewModel = row;
                        return cp;
                    }).ToList();
                    rows.Add(row);
                }
            }

            return rows;
        }
    }
}
