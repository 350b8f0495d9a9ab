using System;
using System.Collections.Generic;
using System.Linq;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Extensions;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels.ManualGridViewModel;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationCalculation;
using CalibrationCalculation.Interfaces;
using Calibration.Configuration;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.TreeNodes;
using CalibrationUtilityTool.CommonObject;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using DevExpress.Mvvm.POCO;
using CalibrationCaseMx210.Common;

namespace CalibrationCaseMx210.Builders
{
    public class GridBuilderOutMan : Mx210GridBuilder
    {
        public GridBuilderOutMan(ICalibrationDescription parameter, Device device, ConfigurationCase config, IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
            : base(parameter, device, config, fAlgorithm, uiInteraction)
        {
        }

        public override void SetCoefficientColumn()
        {
            // Columns come from the first channel only, so every channel is expected to have the
            // same segments. If there are no channels, First throws.
            var groupsSingle = _grParams.First()
                                 .Where(e => e.Options.OfType<CoefOption>().Any())
                                 .GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment)
                                 .OrderBy(z => z.Key)
                                 .ToList();
            // Index i is the segment's position after sorting, not its number. It matches the
            // order SetRows uses to fill CalibrationParameters, so column i binds to the same
            // segment in every row.
            for (var i = 0; i < groupsSingle.Count(); i++)
            {
                // A segment gets a gain column only if one of its parameters carries a
                // CoefKOption. If it has none, its B column keeps the same index i.
                if (groupsSingle[i].FirstOrDefault(p => p.Options.OfType<CoefKOption>().Any()) != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Default.CoefWidthColumn,
                        HContentAligment = System.Windows.HorizontalAlignment.Center,
                        HHeaderContentAligment = System.Windows.HorizontalAlignment.Center,
                        Settings = SettingsType.NotBestFit | SettingsType.ColumnHeaderValue,
                        ReadOnly = false,
                        Header = string.Format(Resources.CalibrationGridColumnR_Txt, groupsSingle[i].Key, _calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + "K",
                    });
                }
                // The offset column is added independently, so a segment can show K only, B only,
                // both or neither.
                if (groupsSingle[i].FirstOrDefault(p => p.Options.OfType<CoefBOption>().Any()) != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Default.CoefWidthColumn,
                        HContentAligment = System.Windows.HorizontalAlignment.Center,
                        HHeaderContentAligment = System.Windows.HorizontalAlignment.Center,
                        Settings = SettingsType.NotBestFit | SettingsType.ColumnHeaderValue,
                        ReadOnly = false,
                        Header = string.Format(Resources.CalibrationGridColumnB_Txt, groupsSingle[i].Key, _calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + "B",
                    });
                }
            }
        }

        public override void SetRows()
        {
            foreach (var grParam in _grParams)
            {
                // The filter, grouping and sort by segment must stay identical to
                // SetCoefficientColumn, or the [i] bindings will point at the wrong segment.
                var groups = grParam
                    .Where(e => e.Options.OfType<CoefOption>().Any())
                    .GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment)
                    .OrderBy(z => z.Key)
                    .ToList();
                var coefficients = new List<CalibrationViewModel>();
                // Each channel row gets its own algorithm instance from the factory.
                var calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.OutMan);
                GridRowViewModel row = null;

                foreach (var gr in groups)
                {
                    coefficients.Add(Mx210GridBuilder.CreateCalibrationParameterInstance(gr.Key, gr.ToList()));
                }

                // The channel key counts from zero, while the displayed number counts from one:
                // key 0 shows as 1.
                row = ViewModelSource.Create(() => new OutputUIGridRowViewModel(
                        grParam.Key + 1,
                        (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(),
                        grParam.ToList(),
                        coefficients.ToList(),
                        new List<CheckPointViewModel>(),
                        _device,
                        _uiInteraction,
                        calcAlgorithm
                        ));
                // The row is linked to the grid before it is added to Rows.
                row.ParentViewModel = Grid;
                Grid.Rows.Add(row);
            }
        }

        /// <summary>
        /// Grid must be a GridViewModel or a subclass of it, or these casts throw
        /// InvalidCastException.
        /// </summary>
        public override void SetInstruction()
        {
            ((CalibrationCaseCommon.ViewModels.GridViewModel.GridViewModel)Grid).BeginCalibrationInstructionText = Properties.InstructionResources.BeginCalibrationMessageOutMan;
            ((CalibrationCaseCommon.ViewModels.GridViewModel.GridViewModel)Grid).EndCalibrationInstructionText = Properties.InstructionResources.EndCalibrationMessageOutMan;
        }
    }

#if MX210_004 // 037's ManualGridBuilder is the one built (DESIGN.md "Copies")
    public class ManualGridBuilder : GridBuilder
    {
        protected readonly ICalibrationParameterUtility _deviceUtility;
        protected readonly List<CalibrationParameter> _calcParameters;
        protected readonly ICalibrationCaseUi _uiInteraction;

        public ManualGridBuilder(ICalibrationParameterUtility deviceUtility, ICalibrationCaseUi calibrationCaseUi, List<CalibrationParameter> calcParameters)
        {
            _deviceUtility = deviceUtility;
            _calcParameters = calcParameters;
            _uiInteraction = calibrationCaseUi;
        }

        public override void CreateGrid()
        {
            Grid = (GridViewModelBase)ViewModelSource.Create(() => new ManualGridViewModel());
        }

        public override void SetNumberColumn()
        {
            var numberColumn = new GridColumnViewModel
            {
                BestFit = true,
                HContentAligment = System.Windows.HorizontalAlignment.Center,
                Settings = SettingsType.None,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnNumber_Txt,
                FieldBinding = "RowData.Row.Number"
            };

            Grid.Columns.Add(numberColumn);

            var parameterNameColumn = new GridColumnViewModel
            {
                BestFit = true,
                Settings = SettingsType.None,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnParameter_Txt,
                FieldBinding = string.Format("RowData.Row.{0}.{1}",
                    "CalibrationAttribute",
                    "Text")
            };

            Grid.Columns.Add(parameterNameColumn);
        }
        public override void SetStatusColumn()
        {
            var numberColumn = new GridColumnViewModel
            {
                Settings = SettingsType.EmptyHeader | SettingsType.Centred,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnStatus_Txt,
                FieldBinding = "RowData.Row.CalibrationStatus"
            };

            Grid.Columns.Add(numberColumn);
        }

        /// <summary>
        /// There is one value column only, and it binds to element 0's K. Each manual row is
        /// expected to carry at least one calibration parameter.
        /// </summary>
        public override void SetCoefficientColumn()
        {
            Grid.Columns.Add(new GridColumnViewModel
            {
                Width = Default.CoefWidthColumn,
                HContentAligment = System.Windows.HorizontalAlignment.Center,
                Settings = SettingsType.NotBestFit | SettingsType.ColumnHeaderValue,
                ReadOnly = false,
                Header = Resources.CalibrationGridColumnValue_Txt,
                FieldBinding = string.Format("RowData.Row.{0}[0].{1}", "CalibrationParameters", "K"),
            });
        }

        public override void SetRows()
        {
            // Rows are numbered from 1 in the order of _calcParameters. An empty list gives a grid
            // with columns but no rows.
            var idx = 1;
            foreach (var grParam in _calcParameters)
            {
                ManualGridRowViewModel row = null;
                // idx is read when the row is created, before the increment below.
                row = ViewModelSource.Create<ManualGridRowViewModel>(() => new ManualGridRowViewModel(idx, grParam, _deviceUtility, _uiInteraction));
                row.ParentViewModel = Grid;
                Grid.Rows.Add(row);
                idx++;
            }
        }
    }
#endif
}
