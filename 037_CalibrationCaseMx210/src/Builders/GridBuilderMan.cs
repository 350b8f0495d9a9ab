/*
 * Builds a calibration grid: coefficient columns, one row per group of _grParams, and the
 * instruction texts. Everything branches on whether the calibration parameter is "TCJ". For "TCJ",
 * the grid gets a single delta column and linear-algorithm rows. Otherwise, parameters that carry
 * a CoefOption are grouped by segment and sorted by segment key. The position of each segment in
 * that sorted list is the index that both the column bindings and the row coefficient list use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCalculation;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Extensions;
using CalibrationUtilityTool.CommonObject;
using Calibration.Configuration;
using CalibrationCaseCommon.Interface;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationCalculation.Interfaces;
using Calibration.Configuration.TreeNodes;
using DevExpress.Mvvm.POCO;
using Calibration.Configuration.NodeOptions;

namespace CalibrationCaseMx210.Builders
{
    public class GridBuilderMan : Mx210GridBuilder
    {
        public GridBuilderMan(ICalibrationDescription parameter, Device device, ConfigurationCase config,
            IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
            : base(parameter, device, config, fAlgorithm, uiInteraction)
        {
        }

        /// <summary>
        /// For "TCJ", one editable column is bound to B of the first calibration parameter,
        /// CalibrationParameters[0].B.
        /// </summary>
        public override void SetCoefficientColumn()
        {
            if (_parameter.CalibrationParameter == "TCJ")
            {
                Grid.Columns.Add(new GridColumnViewModel
                {
                    Width = Default.CoefWidthColumn,
                    HContentAligment = HorizontalAlignment.Center,
                    HHeaderContentAligment = HorizontalAlignment.Center,
                    Settings = SettingsType.All,
                    ReadOnly = false,
                    Header = Resources.CalibrationGridColumnDelta_Txt,
                    FieldBinding = string.Format("RowData.Row.{0}[0].", "CalibrationParameters") + string.Format("{0}", "B")
                });
            }
            else
            {
                // Columns come from the first group of _grParams only, so First throws
                // InvalidOperationException when _grParams is empty. The First inside GroupBy
                // cannot fail, because the Where has already kept only parameters that have a
                // CoefOption.
                var grGenericParams = _grParams.First().Where(e => e.Options.OfType<CoefOption>().Any()).GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment).OrderBy(z => z.Key).ToList();
                // The header shows the segment key, but the binding uses the loop index. For
                // example, segments {0, 2} get headers for 0 and 2 but bind to
                // CalibrationParameters[0] and [1]. That matches the order in which SetRows fills
                // its coefficients list.
                for (int i = 0; i < grGenericParams.Count(); i++)
                {
                    // A K column is added only if some parameter in the segment has a CoefKOption,
                    // so segments can have different column counts.
                    if (grGenericParams[i].FirstOrDefault(p => p.Options.OfType<CoefKOption>().Any()) != null)
                    {
                        Grid.Columns.Add(new GridColumnViewModel
                        {
                            Width = Default.CoefWidthColumn,
                            HContentAligment = HorizontalAlignment.Center,
                            HHeaderContentAligment = HorizontalAlignment.Center,
                            Settings = SettingsType.All,
                            ReadOnly = false,
                            Header = 
                                string.Format(Resources.CalibrationGridColumnR_Txt, grGenericParams[i].Key, _calibrAttributes.Configuration.GetUnit()),
                            FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + string.Format("{0}", "K")
                        });
                    }                    
                    // Similarly, a B column is added only if some parameter in the segment has a
                    // CoefBOption.
                    if (grGenericParams[i].FirstOrDefault(p => p.Options.OfType<CoefBOption>().Any()) != null)
                    {
                        Grid.Columns.Add(new GridColumnViewModel
                        {
                            Width = Default.CoefWidthColumn,
                            HContentAligment = HorizontalAlignment.Center,
                            HHeaderContentAligment = HorizontalAlignment.Center,
                            Settings = SettingsType.All,
                            ReadOnly = false,
                            Header = string.Format(Resources.CalibrationGridColumnB_Txt, grGenericParams[i].Key, _calibrAttributes.Configuration.GetUnit()),
                            FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + string.Format("{0}", "B")
                        });
                    }
                }
            }
        }

        public override void SetRows()
        {
            foreach (var grParam in _grParams)
            {
                // Uses the same filter, grouping and ascending sort as SetCoefficientColumn, so
                // the coefficient at position i lines up with the columns bound to index i.
                var grGenericParams = grParam.Where(e => e.Options.OfType<CoefOption>().Any()).GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment).OrderBy(z => z.Key).ToList();
                GridRowViewModel x = null;
                ICalibrationCalculation calcAlgorithm = null;
                IList<CalibrationViewModel> coefficients = new List<CalibrationViewModel>();
                // TCJ rows use the linear algorithm and get no segment coefficient list.
                if (_parameter.CalibrationParameter == "TCJ")
                {
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.Linear);
                    // The row number is the zero-based channel key plus one, so key 0 is shown as
                    // row 1. A key with no group in _grGenericParams gets an empty list.
                    x = ViewModelSource.Create(() => new InputTCJGridRowViewModel((grParam.Key + 1), (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(), grParam.ToList(), new List<CheckPointViewModel>(), _device, _uiInteraction, calcAlgorithm));
                }
                else
                {
                    // The other rows use the polynomial algorithm with one CalibrationViewModel
                    // per segment, built in sorted segment order.
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.Polynom);
                    foreach (var g in grGenericParams)
                    {
                       coefficients.Add(CreateCalibrationParameterInstance(g.Key, g.ToList()));
                    }
                    // ViewModelSource.Create wraps the row in a DevExpress POCO view model. Each
                    // row receives its own copy of the coefficients list and an empty checkpoint
                    // list.
                    x = ViewModelSource.Create(() => new InputUIRGridRowViewModel((grParam.Key + 1), (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(), grParam.ToList(), coefficients.ToList(), new List<CheckPointViewModel>(), _device, _uiInteraction, calcAlgorithm));
                }
                // The parent grid is set before the row is added, so the row is linked to Grid by
                // the time it joins Rows.
                x.ParentViewModel = Grid;
                Grid.Rows.Add(x);
            }
        }

        /// <summary>
        /// Sets the begin and end instruction texts to their Man variants for this builder.
        /// </summary>
        public override void SetInstruction()
        {
            Grid.BeginCalibrationInstructionText = Properties.InstructionResources.BeginCalibrationMessageMan;
            Grid.EndCalibrationInstructionText = Properties.InstructionResources.EndCalibrationMessageMan;
        }
    }
}
