/*
 * Builds the calibration toolbar from a configuration. For each I/O direction found among
 * CatalogDevice nodes, it adds a label and then one checkable item per distinct parameter
 * configuration name under that direction, with a separator between direction groups. Each
 * checkable item owns a grid built through the grid builder factory. All checkable items share
 * group index 10, so checking one unchecks the rest before SelectChanged is raised with the
 * checked item as sender. BandItems holds everything shown, and Items is a filtered copy.
 */
using Calibration.Configuration;
using Calibration.Configuration.Extensions;
using Calibration.Configuration.TreeNodes;
using CalibrationCaseCommon.Factories;
using CalibrationCaseCommon.Properties;
using CalibrationUtilityTool.Config.Logging;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.POCO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Extensions;

namespace CalibrationCaseCommon.ViewModels.ToolbarGridViewModels
{
    [POCOViewModel]
    public class ToolbarGridViewModel
    {
        private readonly IGridBuilderFactory _fGridBuilder;
        /// <summary>
        /// _fGridBuilder must be assigned before Create, because Create uses it to build each
        /// item's grid.
        /// </summary>
        public ToolbarGridViewModel(ConfigurationCase config,IGridBuilderFactory fGridBuilder)
        {
            _fGridBuilder = fGridBuilder;
            var create=Create(config);
            BandItems=new ObservableCollection<ToolItemViewModel>(create);
        }

        public ObservableCollection<ToolItemViewModel> BandItems { get; }
        /// <summary>
        /// Each read builds a new collection, so changes made to it never reach BandItems.
        /// </summary>
        public ObservableCollection<ToolCalibrationCheckedViewModel> Items => 
            new ObservableCollection<ToolCalibrationCheckedViewModel>(BandItems.OfType<ToolCalibrationCheckedViewModel>());
        public event EventHandler SelectChanged;
        private void OnSelectChanged(object sender)
        {
            // Unchecking the other items raises no CheckChanged, because only a change to true
            // raises it. This keeps the handler from running again.
            Items.Where(e => e != sender && e.GroupIndex == (sender as ToolCheckedViewModel)?.GroupIndex)
                .ForEach(e =>
                {
                    e.IsChecked = false;
                });
            SelectChanged?.Invoke(sender, new EventArgs());
        }

        public List<ToolItemViewModel> Create(ConfigurationCase config)
        {
            var toolItemViewModels = new List<ToolItemViewModel>();
            var needAddSplit = false;
            // Devices are grouped by direction. A direction whose devices have no matching
            // parameters still gets a label but no buttons.
            var groupsParameter = config.Nodes.OfType<CatalogDevice>().GroupBy(e => e.CalibrationDevice.Direction);
            foreach (var groupDirectionIO in groupsParameter)
            {
                if (needAddSplit)
                {
                    var toolSplitViewModel = new ToolSplitViewModel() { Width = 30 };
                    toolItemViewModels.Add(toolSplitViewModel);
                }

                var toolTextViewModel = ViewModelSource.Create(() => new ToolTextViewModel());
                toolTextViewModel.Title = $"{$"Direction_{groupDirectionIO.Key}_Txt".GetResource()} ";
                toolItemViewModels.Add(toolTextViewModel);
                needAddSplit = true;
                // Parameters under devices of this direction are sorted by device number, then by
                // parameter number, and grouped by configuration name. A name shared by several
                // devices therefore yields one button, placed where that name first appears in the
                // sort.
                foreach (var groupParameter in config.Nodes.OfType<CatalogParameter>()
                    .Where(e => e.GetParentNodeByType<CatalogDevice>(config.Nodes)?.CalibrationDevice.Direction ==
                                groupDirectionIO.Key)
                    .OrderBy(e => e.GetParentNodeByType<CatalogDevice>(config.Nodes).Number)
                    .ThenBy(e => e.Number)
                    .GroupBy(e => e.CalibrationParameter.Configuration.Name))
                {
                    var toolGrid = ViewModelSource.Create(() => new ToolCalibrationCheckedViewModel());
                    toolGrid.MinWidth = 39;
                    toolGrid.ParentViewModel = this;
                    toolGrid.Direction = groupDirectionIO.Key;
                    toolGrid.CalibrationParameter = groupParameter.Key;
                    // The title falls back to the raw configuration name when no resource string
                    // exists for it.
                    var resource =
                        groupParameter.First().CalibrationParameter.Configuration.Name.GetResource();
                    toolGrid.Title = string.IsNullOrEmpty(resource)
                        ? groupParameter.First().CalibrationParameter.Configuration.Name
                        : resource;
                    // The case type is taken from the first device of the direction group, not
                    // from the device that owns this parameter.
                    toolGrid.CalibrationCase = groupDirectionIO.First().CalibrationDevice.CalibrationType;
                    toolGrid.GroupIndex = 10;
                    toolGrid.CheckChanged += (sender, args) => OnSelectChanged(sender);
                    // The builder receives the item after its direction, parameter, title and case
                    // are set, and before its grid is assigned.
                    var builder = _fGridBuilder.GetInstance(toolGrid);
                    toolGrid.CalibrationGrid = ConstructGrid(builder);
                    toolItemViewModels.Add(toolGrid);
                }
            }

            return toolItemViewModels;
        }

        /// <summary>
        /// Builds the grid and returns it. The result is null if builder.Grid is not a
        /// GridViewModel.
        /// </summary>
        private GridViewModel.GridViewModel ConstructGrid(GridBuilder builder)
        {
            builder.Build();
            return builder.Grid as GridViewModel.GridViewModel;
        }
    }
}
