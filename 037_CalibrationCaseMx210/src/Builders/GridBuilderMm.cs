/*
 * Fills a calibration grid with columns, instruction texts and one row per parameter group taken
 * from the base builder's fields. Every step branches on whether the calibration parameter is
 * "TCJ". The TCJ branch uses the TempJune algorithm, a single check point and a single delta
 * column. Other parameters use the Rtd algorithm, all check points and per-segment K and B
 * coefficient columns. Column bindings index each row's CalibrationParameters by position, so the
 * segment order used for the columns must match the order in which SetRows builds each row's
 * coefficients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Calibration.Configuration;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.TreeNodes;
using CalibrationCalculation;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Extensions;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationUtilityTool.CommonObject;

using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using MeasureParameter = CalibrationCaseCommon.ViewModels.GridViewModel.CalibrationViewModel;

namespace CalibrationCaseMx210.Builders
{
    /// <summary>
    /// Grid builder for the "Mm" case, overriding the column, row and instruction steps of
    /// Mx210GridBuilder.
    /// </summary>
    public class GridBuilderMm : Mx210GridBuilder
    {
        public GridBuilderMm(ICalibrationDescription parameter, Device device, Calibration.Configuration.ConfigurationCase config, 
            IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
            : base(parameter, device, config, fAlgorithm, uiInteraction) {   }

        public override void SetMeasuringColumn()
        {
            // The header is formatted with the configured unit, and each cell binds to the
            // MeasuringValue of its row.
            Grid.Columns.Add(new GridColumnViewModel
            {
                BestFit = true,
                Settings = SettingsType.ReadOnly,
                ReadOnly = false,
                Header = String.Format(CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnCurMeasuring_Txt,
                                                 _calibrAttributes.Configuration.GetUnit()),
                FieldBinding = String.Format("RowData.Row.{0}", "MeasuringValue")
            });
        }

        public override void SetRows()
        {
            foreach (var gr in _grParams)
            {
                // Only parameters carrying a CoefOption are kept, grouped by the segment of their
                // first CoefOption and sorted by segment key. For example, segments 2 and 1 become
                // 1 then 2, so coefficient index 0 is segment 1, matching the column order in
                // SetCoefficientColumn.
                var segmentGroups = gr.Where(e => e.Options.OfType<CoefOption>().Any())
                                      .GroupBy(param => param.Options.OfType<CoefOption>().First().Segment)
                                      .OrderBy(z => z.Key).ToList();

                var checkPoints = new List<CheckPointViewModel>();
                var coefficients = new List<MeasureParameter>();
                ICalibrationCalculation calcAlgorithm = null;

                GridRowViewModel row=null;
                // This is an exact, case-sensitive string match, and SetCoefficientColumn uses the
                // same test, so rows and columns take the same branch.
                if(_parameter.CalibrationParameter== "TCJ")
                {
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.TempJune);
                    // Only the first check point in collection order is used, not the lowest
                    // Number, and it is given index 1. First() throws if CheckPoints is empty.
                    checkPoints.Add(CreateCheckPointInstance(1,
                        _calibrAttributes.CheckPoints.First().Value, _calibrAttributes));

                    // The row number is the group key plus one, so key 0 becomes row 1. Generic
                    // parameters come from the group with the same key, or from an empty list when
                    // there is none. No coefficient list is passed in this branch.
                    row = ViewModelSource.Create(() => new InputTCJGridRowViewModel(
                    gr.Key + 1
                    , (_grGenericParams.FirstOrDefault(e => e.Key == gr.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList()
                    , gr.ToList()
                    , checkPoints.ToList()
                    , _device
                    , _uiInteraction
                    , calcAlgorithm));
                }else
                {
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.Rtd);
                    int j = 0;
                    // Check points are sorted by Number but indexed consecutively from 1. Numbers
                    // 3, 5 and 7 become indices 1, 2 and 3.
                    foreach (var check in (from calibrationPoint in _calibrAttributes.CheckPoints
                                           orderby calibrationPoint.Number
                                           select calibrationPoint).ToList())
                    {
                        checkPoints.Add(CreateCheckPointInstance((j + 1), check.Value, _calibrAttributes));
                        j++;
                    }
                    foreach (var item in segmentGroups)
                    {
                        // One calibration parameter is created per segment, in ascending segment
                        // order. List position i is what the column binding
                        // CalibrationParameters[i] reads.
                        coefficients.Add(CreateCalibrationParameterInstance(item.Key, item.ToList()));
                    }

                    // ToList hands the row its own list instances rather than the local lists.
                    row = ViewModelSource.Create(() => new InputUIRGridRowViewModel(
                        gr.Key + 1
                        , (_grGenericParams.FirstOrDefault(e => e.Key == gr.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList()
                        , gr.ToList()
                        , coefficients.ToList()
                        , checkPoints.ToList()
                        , _device
                        , _uiInteraction
                        , calcAlgorithm));
                }
                // The parent grid is assigned before the row is added to Grid.Rows.
                row.ParentViewModel = Grid;
                Grid.Rows.Add(row);
            }
        }

        /// <summary>
        /// Builds one check point with its index, the configured unit and the configuration name.
        /// The measured value starts empty.
        /// </summary>
        private CheckPointViewModel CreateCheckPointInstance(int idx, object value, CalibrationParameter calibrParams)
        {
            var checkPoint = ViewModelSource.Create(()=>new CheckPointViewModel(_uiInteraction, calibrParams.Configuration.Name));
            checkPoint.Index = idx;
            checkPoint.MeasuringValue = null;
            // The value is converted to decimal first and then to double.
            checkPoint.InstructionValue = Convert.ToDouble(Convert.ToDecimal(value));
            checkPoint.Unit = calibrParams.Configuration.GetUnit();
            return checkPoint;
        }
        /// <summary>
        /// Sets the begin and end texts of the calibration instructions from the Mm resources.
        /// </summary>
        public override void SetInstruction()
        {
            Grid.BeginCalibrationInstructionText = Properties.InstructionResources.BeginCalibrationMessageMm;
            Grid.EndCalibrationInstructionText = Properties.InstructionResources.EndCalibrationMessageMm;
        }
        public override void SetCoefficientColumn()
        {
            if (_parameter.CalibrationParameter == "TCJ")
            {
                // TCJ has a single delta column, bound to the B value of the first calibration
                // parameter of each row.
                Grid.Columns.Add(new GridColumnViewModel
                {
                    Width = Common.Default.CoefWidthColumn,
                    HContentAligment = HorizontalAlignment.Center,
                    HHeaderContentAligment = HorizontalAlignment.Center,
                    Settings = SettingsType.None,
                    ReadOnly = true,
                    Header = CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnDelta_Txt,
                    FieldBinding = String.Format("RowData.Row.{0}[0].", "CalibrationParameters")
                                   + String.Format("{0}.{1}", "B", "ValueGui"),
                });
            }
            else
            {
                // Segments are taken from the first group only, and First() throws when _grParams
                // is empty. The filter, grouping and ordering repeat those in SetRows, so column i
                // lines up with coefficient i.
                var segmentGroups = _grParams.First()
                                             .Where(e => e.Options.OfType<CoefOption>().Any())
                                             .GroupBy(param => param.Options.OfType<CoefOption>().First().Segment)
                                             .OrderBy(z => z.Key).ToList();
                for(int i=0;i < segmentGroups.Count; i++)
                {
                    // A K column is added only when the segment has a parameter with a
                    // CoefKOption. For segment key 1 at i = 0, the header is formatted with 1 and
                    // the unit, and the binding is
                    // RowData.Row.CalibrationParameters[0].K.ValueGui.
                    if (segmentGroups[i].FirstOrDefault(p => p.Options.OfType<CoefKOption>().Any()) != null)
                        Grid.Columns.Add(new GridColumnViewModel
                        {
                            Width = Common.Default.CoefWidthColumn,
                            HContentAligment = HorizontalAlignment.Center,
                            HHeaderContentAligment = HorizontalAlignment.Center,
                            Settings = SettingsType.None,
                            ReadOnly = true,
                            Header = String.Format(CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnR_Txt,
                                                             segmentGroups[i].Key, _calibrAttributes.Configuration.GetUnit()),
                            FieldBinding = String.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i)
                                           + String.Format("{0}.{1}", "K", "ValueGui"),
                        });
                    // A B column follows under the same rule for CoefBOption and binds to
                    // B.ValueGui at the same index, so a segment can contribute zero, one or two
                    // columns.
                    if (segmentGroups[i].FirstOrDefault(p => p.Options.OfType<CoefBOption>().Any()) != null)
                        Grid.Columns.Add(new GridColumnViewModel
                        {
                            Width = Common.Default.CoefWidthColumn,
                            HContentAligment = HorizontalAlignment.Center,
                            HHeaderContentAligment = HorizontalAlignment.Center,
                            Settings = SettingsType.None,
                            ReadOnly = true,
                            Header = String.Format(CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnB_Txt,
                                                             segmentGroups[i].Key, _calibrAttributes.Configuration.GetUnit()),
                            FieldBinding = String.Format("RowData.Row.{0}[{1}].",
                            "CalibrationParameters", i)
                                           + String.Format("{0}.{1}", "B", "ValueGui"),
                        });
                }
            }
        }
    }
}
