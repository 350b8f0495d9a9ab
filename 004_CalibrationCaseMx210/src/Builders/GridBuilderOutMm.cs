/*
 * Sets up the calibration grid for the Mx210 "OutMm" case. It adds an editable measuring column
 * and read-only K/B coefficient columns for each coefficient segment, plus the begin and end
 * instruction texts. It then builds one row per parameter group in _grParams. Each row carries
 * that group's coefficient view models, its check points and a DefaultSimple calculation
 * algorithm. Columns and rows sort segments the same way, so a column's index matches a position
 * in each row's CalibrationParameters list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Model;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationCaseMx210.Extensions;
using CalibrationCaseMx210.Properties;
using Calibration.Configuration;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation.Interfaces;
using CalibrationUtilityTool.CommonObject;
using CalibrationCalculation;
using DevExpress.Mvvm.POCO;
using Common = CalibrationCaseMx210.Common;
using Resources = CalibrationCaseCommon.Properties.Resources;

namespace CalibrationCaseMx210.Builders
{
    public class GridBuilderOutMm : Mx210GridBuilder
    {
        public GridBuilderOutMm(ICalibrationDescription parameter, Device device, ConfigurationCase config, IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
            : base(parameter, device, config, fAlgorithm, uiInteraction)
        {
        }

        public override void SetMeasuringColumn()
        {
            // Only this column is editable, and it binds to the row's MeasuringValue. Its header
            // is formatted with the configured unit.
            Grid.Columns.Add(new GridColumnViewModel
            {
                BestFit = true,
                Settings = SettingsType.FitFirstColumn | SettingsType.MeasuringColumn,
                ReadOnly = false,
                Header = string.Format(Resources.CalibrationGridColumnCurMeasuring_Txt, _calibrAttributes.Configuration.GetUnit()),
                FieldBinding = string.Format("RowData.Row.{0}", "MeasuringValue")
            });
        }

        public override void SetRows()
        {
            // Each parameter group becomes one grid row, and the row number shown is the group key
            // plus one.
            foreach (var grParam in _grParams)
            {
                // Only parameters that have a CoefOption are kept, grouped by the Segment of their
                // first CoefOption. Ascending order fixes each segment's list position, for
                // example segments 2, 0, 1 become positions 0, 1, 2.
                var segments = grParam.Where(e => e.Options.OfType<CoefOption>().Any()).GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment).OrderBy(z => z.Key).ToList();

                IList<CalibrationViewModel> coefficients = new List<CalibrationViewModel>();
                IList<CheckPointViewModel> checkPoints = new List<CheckPointViewModel>();

                // Check points are numbered from 1 by sorted position, not by their Number. For
                // example, Numbers 5, 3, 9 become indices 1, 2, 3 for Numbers 3, 5, 9.
                int i = 0;
                foreach (CheckPoint value in _calibrAttributes.CheckPoints.OrderBy(e => e.Number))
                {
                    // New check point view models are created for every group, so rows do not
                    // share check point instances.
                    checkPoints.Add(CreateCheckPointInstance(++i, value.Value, _calibrAttributes));
                }

                foreach (var gr in segments)
                {
                    coefficients.Add(CreateCalibrationParameterInstance(gr.Key, gr.ToList()));
                }
                
                ICalibrationCalculation calcAlgorithm = null;
                // Each row is given the DefaultSimple algorithm taken from the factory.
                calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.DefaultSimple);

                // Generic parameters come from the group with the same key. If no group matches,
                // FirstOrDefault yields null and the row gets an empty list instead.
                var row = ViewModelSource.Create(() => new OutputUIGridRowViewModel(grParam.Key + 1,
                                                            (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(),
                                                            grParam.ToList(),
                                                            coefficients.ToList(),
                                                            checkPoints.ToList(),
                                                            _device,
                                                            _uiInteraction,
                                                            calcAlgorithm));
                // The row is linked to its parent grid before it is added to the grid.
                row.ParentViewModel = Grid;
                Grid.Rows.Add(row);
            }
        }

        private CheckPointViewModel CreateCheckPointInstance(int idx, object value, CalibrationParameter calibrParams)
        {
            var checkPoint = ViewModelSource.Create(() => new CheckPointViewModel(_uiInteraction, calibrParams.Configuration.Name, idx, TypeDirectionIO.Out));
            // The measuring value starts as null until the user enters a reading. The instruction
            // value goes through decimal on its way to double, and Convert.ToDecimal turns a null
            // value into 0.
            checkPoint.MeasuringValue = null;
            checkPoint.InstructionValue = Convert.ToDouble(Convert.ToDecimal(value));
            checkPoint.Unit = calibrParams.Configuration.GetUnit();
            
            return checkPoint;
        }

        public override void SetInstruction()
        {
            // Both messages come from the "OutMm" entries in the instruction resources.
            Grid.BeginCalibrationInstructionText = InstructionResources.BeginCalibrationMessageOutMm;
            Grid.EndCalibrationInstructionText = InstructionResources.EndCalibrationMessageOutMm;
        }

        public override void SetCoefficientColumn()
        {
            // Columns are derived from the first parameter group only, so First throws if
            // _grParams is empty. The other groups are expected to have the same segments in the
            // same order for the index bindings to line up.
            var group = _grParams.First().Where(e => e.Options.OfType<CoefOption>().Any()).GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment).OrderBy(z => z.Key).ToList();

            for (int iGroup = 0; iGroup < group.Count(); iGroup++)
            {
                // A K column is added only if the segment has a parameter with CoefKOption. The
                // header shows the segment key, but the binding uses the sorted position iGroup.
                var paramK = group[iGroup].FirstOrDefault(p => p.Options.OfType<CoefKOption>().Any());
                if (paramK != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Common.Default.CoefWidthColumn,
                        HContentAligment = HorizontalAlignment.Center,
                        HHeaderContentAligment = HorizontalAlignment.Center,
                        Settings = SettingsType.CoefColumn,
                        ReadOnly = true,
                        Header = string.Format(Resources.CalibrationGridColumnR_Txt, group[iGroup].Key ,_calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", iGroup) +
                                       string.Format("{0}", "K")
                    });
                }

                // A B column is added the same way when the segment has a parameter with
                // CoefBOption, and it binds to the same CalibrationParameters entry as K.
                var paramB = group[iGroup].FirstOrDefault(p => p.Options.OfType<CoefBOption>().Any());
                if (paramB != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Common.Default.CoefWidthColumn,
                        HContentAligment = HorizontalAlignment.Center,
                        HHeaderContentAligment = HorizontalAlignment.Center,
                        Settings = SettingsType.CoefColumn,
                        ReadOnly = true,
                        Header = string.Format(Resources.CalibrationGridColumnB_Txt, group[iGroup].Key, _calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", iGroup) +
                                       string.Format("{0}", "B")
                    });
                }
            }
        }
    }
}
