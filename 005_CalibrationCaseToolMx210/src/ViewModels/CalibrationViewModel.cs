/*
 * Builds the calibration tab's grid from the device map and a loaded configuration case, then
 * turns the grid back into a calibration service. The constructor builds the columns from _map,
 * takes its rows from GetRows, applies default sensor types and fills in saved check point values
 * and sensor selections from config. Messenger messages carrying a parameter view model show or
 * hide matching rows and raise GridRefresh. GetCalibrationParameterService later reads the rows,
 * together with the strategies selected on the parent MainViewModel, to produce the data that is
 * passed to the stand.
 */
using CalibrationCaseToolMx210.ViewModels.Additional;
using CalibrationCaseToolMx210.ViewModels.Additional.CalibrationGrid;
using Calibration.Configuration;
using Calibration.Configuration.Extensions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.Services;
using Calibration.DeviceMap;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Res = CalibrationCaseToolMx210.Properties.Resources;
using TNodes = Calibration.Configuration.TreeNodes;
using TypeRegister = Calibration.DeviceMap.DataTypes.TypeRegister;

namespace CalibrationCaseToolMx210.ViewModels
{
    [POCOViewModel]
    public partial class CalibrationViewModel : ISupportParentViewModel
    {
        /// <summary>
        /// Device map that sets how many check point columns there are and which devices the built
        /// service contains.
        /// </summary>
        private readonly ConfigurationMap _map;

        public int CheckPointCount { get; protected set; } = 1;

        public ObservableCollection<CGridColumnViewModel> Columns { get; } = new ObservableCollection<CGridColumnViewModel>();

        public ObservableCollection<CGridRowViewModel> Rows { get; } = new ObservableCollection<CGridRowViewModel>();

        public virtual bool Editing { get; set; }

        /// <summary>
        /// конструктор свойства вкладки калибровки
        /// </summary>
        public CalibrationViewModel(MainViewModel owner, ConfigurationCase config, ConfigurationMap map)
        {
            // _map must be set before GetColumns runs, because the number of check point columns
            // comes from it.
            _map = map;
            Messenger.Default.Register<СalibrationParameterViewModel>(this, OnMessageReceived);
            ParentViewModel = owner;
            // These replace the empty collections from the property initializers, so views must
            // bind after construction.
            Columns = GetColumns();
            Rows = GetRows();

            #region Настройка

            //устанавливаем сигнал ТСМХ по умолчанию
            foreach (var row in Rows.Where(e => e.SensorType.Items.Count == 1))
            {
                // A row whose sensor type list has exactly one item gets that item preselected;
                // the saved configuration below may still override it.
                row.SensorType.SelectedId = row.SensorType.Items.First().Id;
            }

            //получаем сигнал ТСМХ по умолчанию
            var pars = config.Nodes.OfType<TNodes.CatalogParameter>().Where(e =>
            {
                var dp = e.GetParentNodeByType<TNodes.CatalogDevice>(config.Nodes);
                return dp?.CalibrationDevice.Direction == TNodes.TypeDirectionIO.Input;
            }).ToList();

            //заполняем данные и/или настраиваем
            foreach (var row in Rows)
            {
                var cs = config.Services.OfType<CalibrationService>().FirstOrDefault();
                // Finds the stored calibration parameter whose configuration name equals the row's
                // parameter id, across all devices of the first calibration service in the case.
                var cp = cs?.Devices.SelectMany(p => p.Parameters).FirstOrDefault(p => p.Configuration.Name == row.Parameter.Id);

                if (cp != null)
                {
                    foreach (var checkPoint in cp.CheckPoints)
                    {
                        // Saved check points are matched by number, so a saved point with no
                        // matching grid cell is ignored.
                        var v = row.CheckPoints.FirstOrDefault(p => p.Number == checkPoint.Number);
                        if (v != null)
                        {
                            // The value goes through decimal before double; if the stored value is
                            // a float, this rounds it to its significant digits, so 0.1f shows as
                            // 0.1 and not 0.100000001490116.
                            v.Value = Convert.ToDouble(Convert.ToDecimal(checkPoint.Value));
                        }

                    }
                }

                // The saved sensor choice is the Parameter node named after the Equal register
                // type, found under the catalog parameter whose calibration parameter name matches
                // the row.
                var eqlStr = TypeRegister.Equal.ToString();

                var sensor = config.Nodes.OfType<TNodes.Parameter>().Where(e => e.Name == eqlStr).Where(e =>
                {
                    var cparam = e.GetParentNodeByType<TNodes.CatalogParameter>(config.Nodes);
                    return cparam?.CalibrationParameter.Configuration.Name == row.Parameter.Id;
                }).FirstOrDefault();

                if (sensor != null)
                {
                    // The node's default value is the id of the sensor type to select, and it
                    // overrides the single-item default set above.
                    row.SensorType.SelectedId = Convert.ToInt32(sensor.DefaultValue);
                }
            }

            #endregion

        }

        private void OnMessageReceived(СalibrationParameterViewModel o)
        {
            // Only rows shown in the UI follow the checkbox; rows with ShowInUi false keep their
            // visibility.
            var row = Rows.FirstOrDefault(r => r.Parameter.Id == o.Id && r.ShowInUi);
            if (row != null)
            {
                row.IsVisible = o.Checked;
            }

            // Raised even when no row matched, so the view redraws after every message.
            GridRefresh?.Invoke(this, new EventArgs());
        }

        public event EventHandler GridRefresh;

        public object ParentViewModel { get; set; }

        /// <summary>
        /// True when there are no rows.
        /// </summary>
        public virtual bool IsValid => Rows.All(r => r.IsValid);

        /// <summary>
        /// Получаем информацию из всех форм на вкладке калибровки
        /// Передаются на стенд
        /// </summary>
        public CalibrationService GetCalibrationParameterService()
        {
            // ParentViewModel must be a MainViewModel here, since its case content is read for
            // each device's calibration strategy.
            var mvm = ParentViewModel as MainViewModel;
            var calibrServ = new CalibrationService
            {
                Devices = _map.Devices.Select(d => new CalibrationDevice()
                {
                    Number = d.Number,
                    Direction = (TNodes.TypeDirectionIO)Enum.Parse(typeof(TNodes.TypeDirectionIO), d.Direction),
                    CalibrationType = d.Direction == TNodes.TypeDirectionIO.Input.ToString() ?
                         mvm.CaseContent.InputStrategies.SelectedStrategy?.Id : mvm.CaseContent.OutputStrategies.SelectedStrategy?.Id
                }).ToList()
            };

            foreach (var dev in calibrServ.Devices)
            {
                // A row goes to its device when its direction number matches and it is either not
                // shown in the UI, or shown and visible; a shown but hidden row is left out.
                dev.Parameters.AddRange(Rows.Where(r => r.Direction.Number == dev.Number &&
                                                        ((r.IsVisible && r.ShowInUi) || !r.ShowInUi)).Select(e =>
                                                        new CalibrationParameter
                                                        {
                                                            Configuration = new ConfigurationCalibrationParameter
                                                            {
                                                                Name = e.Parameter.Id,
                                                                Unit = e.SensorType.SelectedItem?.OrigUnit
                                                            },
                                                            CheckPoints = e.CheckPoints.Select(cp => new CheckPoint(cp.Number, Convert.ToSingle(cp.Value))).ToList()
                                                        }));
            }

            return calibrServ;
        }


        /// <summary>
        /// Получаем список столбцов для таблицы
        /// </summary>
        /// <returns>возвращает список столбцов для таблицы</returns>
        private ObservableCollection<CGridColumnViewModel> GetColumns()
        {
            // The first three columns are fixed: direction as a label with merged cells, parameter
            // as a label and sensor type as a combobox; binding paths run through RowData.Row of
            // the grid.
            var columns = new ObservableCollection<CGridColumnViewModel>
            {
                ViewModelSource.Create(() => new CGridColumnViewModel()
                {
                    Settings = SettingsType.Label,
                    ReadOnly = true,
                    IsVisible = true,
                    MergingCell = true,
                    Header = Res.CalibrationColumnDirectionTxt,
                    FieldBinding = nameof(CalibrationGridViewModel.RowData) + "." + nameof(GridRowData.Row) + "."
                                 + nameof(CGridRowViewModel.Direction)
                }),
                ViewModelSource.Create(() => new CGridColumnViewModel()
                {
                    Settings = SettingsType.Label,
                    ReadOnly = true,
                    IsVisible = true,
                    Header = Res.CalibrationColumnParameterTxt,
                    FieldBinding = nameof(CalibrationGridViewModel.RowData) + "." + nameof(GridRowData.Row) + "."
                                 + nameof(CGridRowViewModel.Parameter)
                }),
                ViewModelSource.Create(() => new CGridColumnViewModel()
                {
                    Settings = SettingsType.Combobox,
                    IsVisible = true,
                    Header = Res.CalibrationColumnRangeTxt,
                    FieldBinding = nameof(CalibrationGridViewModel.RowData) + "." + nameof(GridRowData.Row) + "."
                    + nameof(CGridRowViewModel.SensorType)
                })
            };

            // Devices must not be empty, or Max throws; the widest device sets the column count
            // for every row.
            int max = _map.Devices.Max(d => d.CheckPoints);

            for (var i = 0; i < max; i++)
            {
                // With max = 3 this adds headers numbered 1 to 3, bound to CheckPoints[0] to
                // CheckPoints[2].
                columns.Add(ViewModelSource.Create(() => new CGridColumnViewModel()
                {
                    Settings = SettingsType.Edit,
                    IsVisible = true,
                    Header = string.Format(Res.CalibrationColumnPointsTxt, (i + 1)),
                    FieldBinding = nameof(CalibrationGridViewModel.RowData) + "." + nameof(GridRowData.Row) + "."
                    + nameof(CGridRowViewModel.CheckPoints) + string.Format("[{0}]", i)
                }));
            }

            return columns;
        }

        /// <summary>
        /// Editing is a virtual property on a POCO view model, so setting it here lets bound views
        /// react.
        /// </summary>
        public void SetEditung(bool editing)
        {
            Editing = editing;
        }
    }
}
