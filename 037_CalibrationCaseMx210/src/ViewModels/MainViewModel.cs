/*
 * Main view model for configured calibration. The base class gets a grid builder factory for the
 * device and configuration, and this class adds a toolbar combobox for the reference-junction
 * sensor type. The combobox shows only while the toolbar's selected grid is the TCJ one. Choosing
 * a value writes it as the default into the matching configuration parameters and reapplies the
 * preset of the current grid row, so the new type takes effect. Instruction texts are chosen per
 * calibration parameter name.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Logging;
using CalibrationCaseCommon.ViewModels;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.ViewModels.CalibrationTableViewModels;
using CalibrationCaseMx210.ViewModels.ITableViewModels;
using CalibrationCaseMx210.ViewModels.MultyCalibrationViewModels;
using CalibrationCaseMx210.ViewModels.ToolbarGridViewModels;
using CalibrationUtilityTool.CommonObject.Services;
using CalibrationUtilityTool.Config;
using Calibration.Configuration.Extensions;
using Calibration.Configuration.TreeNodes;
using CalibrationUtilityTool.Config.Logging;
using Calibration.DeviceMap.DataTypes;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210.ViewModels
{
    [POCOViewModel]
    public class MainViewModel : CalibrationMainViewModelBase
    {
        private readonly ToolComboboxViewModel _tcjSelector;

        /// <summary>
        /// The CalibrationCaseUi given to the factory receives only the logger, with null for its
        /// other arguments.
        /// </summary>
        public MainViewModel(CalibrationUtilityTool.CommonObject.Device dev, Calibration.Configuration.ConfigurationCase config, ICaseLogger logger)
            : base(config, logger, new Builders.GridBuilderFactory(dev, config, new CalibrationCaseUi(null, null, logger, null)))
        {
            PluginName = CalibrationCaseMx210.Properties.Resources.CalibrationCaseName;
            // Селектор типа датчика опорного спая: shown only while a TCJ grid is selected.
            _tcjSelector = ViewModelSource.Create(() => new ToolComboboxViewModel(SensorTypeCollection.Items.ToDictionary(p => (object)p.Key, p => (object)p.Value)));
            _tcjSelector.Tooltip = CalibrationCaseMx210.Properties.Resources.TcjSelector_Tooltip;
            _tcjSelector.IsVisible = false;
            _tcjSelector.SelectedChanged += TcjSelectorOnSelectedChanged;
            GridToolBar.BandItems.Add(_tcjSelector);
            // Subscribed after the selector exists, so the handler can show or hide it.
            GridToolBar.SelectChanged += GridToolBarOnSelectChanged;
        }

        private void GridToolBarOnSelectChanged(object sender, EventArgs eventArgs)
        {
            if (_tcjSelector != null)
            {
                // Hidden for any other parameter. It is also hidden when the sender is not an
                // ICalibrationDescription, because comparing null with "TCJ" yields false.
                _tcjSelector.IsVisible = (sender as ICalibrationDescription)?.CalibrationParameter == "TCJ";
            }
        }

        private void TcjSelectorOnSelectedChanged(object sender, EventArgs eventArgs)
        {
            (Config.Nodes.OfType<Parameter>().Where(e =>
            {
                if (e.Name == TypeRegister.DefaultValue.ToString())
                {
                    var catP = e.GetParentNodeByType<CatalogParameter>(Config.Nodes);
                    return catP?.CalibrationParameter?.Configuration.Name == "TCJ";
                }
                return false;
            })).ToList().ForEach(p => { p.DefaultValue = _tcjSelector?.Selected; });

            JalmenexLogging.LogTraceMessage(GetType(), nameof(TcjSelectorOnSelectedChanged), _tcjSelector?.Selected.ToString(), CalibrationCaseMx210.Properties.Resources.LogTCJTypeSensorChanged, "");

            // The preset is restored and then set again so the current row picks up the new
            // default sensor type. With no selected row, only the configuration changes.
            var model = CalibrationGrid?.CurrentRow; 
            if (model != null)
            {
                JalmenexLogging.LogTraceMessage(GetType(), nameof(TcjSelectorOnSelectedChanged), "", CalibrationCaseCommon.Properties.Resources.LogOverridePresets, "");
                if (model is GridRowViewModel gridModel)
                {
                    gridModel.RestorePreset();
                    gridModel.SetPreset();
                }
            }
        }

        protected override string InstructionGridSelectedMessage(string parameter)
        {
            // For example "TCJ" yields the TCJ instruction, while an unknown parameter gives an
            // empty string.
            switch (parameter)
            {
                case "U":
                    return CalibrationCaseMx210.Properties.InstructionResources.UGridSelectedMessage;
                case "I":
                    return CalibrationCaseMx210.Properties.InstructionResources.IGridSelectedMessage;
                case "R":
                    return CalibrationCaseMx210.Properties.InstructionResources.RGridSelectedMessage;
                case "TCJ":
                    return CalibrationCaseMx210.Properties.InstructionResources.TCJGridSelectedMessage;

                default:
                    return string.Empty;
            }
        }
    }
}
