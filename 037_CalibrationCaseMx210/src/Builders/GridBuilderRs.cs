/*
 * Builds the rows and coefficient columns of a calibration grid for one device parameter,
 * branching on whether that parameter is "TCJ". SetRows turns each parameter group in _grParams
 * into one row view model, giving it check point view models, coefficient view models (outside the
 * TCJ case) and a calculation algorithm from the factory. SetCoefficientColumn adds read-only
 * columns whose bindings index into each row's CalibrationParameters list, so its segment order
 * must match the order in which SetRows adds coefficients. SetInstruction sets the start and end
 * instruction texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CalibrationCalculation;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Extensions;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationUtilityTool.CommonObject;
using Calibration.Configuration;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.TreeNodes;
using Calibration.Configuration.NodeOptions;
using DevExpress.Mvvm.POCO;


namespace CalibrationCaseMx210.Builders
{
    /// <summary>
    /// Строитель грида для калибровки коэффициентов УИР.
    /// </summary>
    public class GridBuilderRs : Mx210GridBuilder
    {
        #region Public constructors

        /// <summary>Инициализирует экземпляр класса <see cref="GridBuilderRs" />.</summary>
        public GridBuilderRs(ICalibrationDescription parameter, Device device, ConfigurationCase config,
            IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
            : base(parameter, device, config, fAlgorithm, uiInteraction)
        {
        }

        #endregion Public constructors

        #region Public methods

        /// <summary>Устанавливает строки.</summary>
        public override void SetRows()
        {
            // Each group in _grParams becomes one grid row; its key is also used to find the
            // matching generic parameters.
            foreach (var grParam in _grParams)
            {
                // Keeps only parameters that carry a CoefOption and groups them by that option's
                // Segment in ascending order, e.g. segments 2, 0, 2 give groups 0 then 2; only the
                // non-TCJ branch uses the result.
                var grParams =
                    grParam.Where(e => e.Options.OfType<CoefOption>().Any())
                        .GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment)
                        .OrderBy(z => z.Key)
                        .ToList();

                // Both lists are created anew for each row, so check point and coefficient view
                // models are not shared between rows.
                var checkPoints = new List<CheckPointViewModel>();
                var coefficients = new List<CalibrationViewModel>();

                ICalibrationCalculation calcAlgorithm = null;

                GridRowViewModel dataItem;
                // "TCJ" uses the linear algorithm and a single check point, while every other
                // parameter uses the custom algorithm with all configured check points.
                if (_parameter.CalibrationParameter == "TCJ")
                {
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.LinearAlgorithm);
                    // Only the first configured check point is used, with index 1; First throws if
                    // the configuration has no check points.
                    checkPoints.Add(CreateCheckPointInstance(1, _calibrAttributes.CheckPoints.First().Value, _calibrAttributes));

                    // Rows are numbered from one, e.g. group key 0 gives row 1. A channel with no
                    // generic parameters gets an empty list.
                    dataItem = ViewModelSource.Create(() => new InputTCJGridRowViewModel(
                        grParam.Key + 1,
                        (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(),
                        grParam.ToList(),
                        checkPoints.ToList(),
                        _device,
                        _uiInteraction,
                        calcAlgorithm));
                }
                else
                {
                    calcAlgorithm = _fAlgorithm.GetInstance(TypeAlgorithm.CustomAlgorithm);

                    var cf = 0;
                    // Check points are sorted by Number and then indexed consecutively from 1,
                    // whatever their configured numbers, e.g. numbers 3, 5, 9 get indexes 1, 2, 3.
                    foreach (var checkPoint in _calibrAttributes.CheckPoints.OrderBy(e => e.Number))
                    {
                        checkPoints.Add(CreateCheckPointInstance(cf + 1, checkPoint.Value, _calibrAttributes));
                        cf++;
                    }


                    foreach (var gr in grParams)
                    {
                        // One coefficient view model per segment, in ascending segment order; its
                        // position in this list is the index that the column bindings in
                        // SetCoefficientColumn refer to.
                        coefficients.Add(CreateCalibrationParameterInstance(gr.Key, gr.ToList()));
                    }

                    dataItem = ViewModelSource.Create(() => new InputUIRGridRowViewModel(
                        grParam.Key + 1,
                        (_grGenericParams.FirstOrDefault(e => e.Key == grParam.Key) as IEnumerable<Parameter> ?? new List<Parameter>()).ToList(),
                        grParam.ToList(),
                        coefficients.ToList(),
                        checkPoints.ToList(),
                            _device,
                            _uiInteraction,
                            calcAlgorithm));
                }

                // The row is linked to its parent grid before it is added to the grid's rows.
                dataItem.ParentViewModel = Grid;
                Grid.Rows.Add(dataItem);
            }
        }

        /// <summary>
        ///     Создает экземпляр <see cref="CalibrationCaseCommon.ViewModels.GridViewModel.CheckPointViewModel">CheckPointViewModel</see>
        /// </summary>
        /// <param name="idx">Номер контрольной точки</param>
        /// <param name="value">Значение контролной точки в ЕИ (из конфигурации)</param>
        /// <param name="calibrParams">Парметры прибора. Используется для установки единицы измерения пеового столбца</param>
        private CheckPointViewModel CreateCheckPointInstance(int idx, object value, CalibrationParameter calibrParams)
        {
            // ViewModelSource.Create builds a DevExpress POCO view model rather than a plain
            // instance; the configuration name is passed to its constructor.
            CheckPointViewModel model = ViewModelSource.Create(
                () =>
                    new CheckPointViewModel(_uiInteraction, calibrParams.Configuration.Name));
            model.Index = idx;
            // The configured value goes through decimal before double, and both measured and
            // instruction values start equal to it, e.g. a boxed 2.5 sets both to 2.5; a value
            // that is not numeric makes Convert throw.
            model.MeasuringValue = Convert.ToDouble(Convert.ToDecimal(value));
            model.InstructionValue = Convert.ToDouble(Convert.ToDecimal(value));
            model.Unit = calibrParams.Configuration.GetUnit();

            return model;
        }

        /// <summary>
        ///     Установка инструкция для грида
        /// </summary>
        public override void SetInstruction()
        {
            // Uses the begin and end instruction texts from the Rs resource entries.
            Grid.BeginCalibrationInstructionText = Properties.InstructionResources.BeginCalibrationMessageRs;
            Grid.EndCalibrationInstructionText = Properties.InstructionResources.EndCalibrationMessageRs;
        }

        /// <summary>
        /// Установка столбцов для коэффициентов калибровки.
        /// </summary>
        public override void SetCoefficientColumn()
        {
            // For TCJ only a single delta column is added, bound to B of the first entry in
            // CalibrationParameters, and the method returns without adding per-segment columns.
            if(_parameter.CalibrationParameter == "TCJ")
            {
                Grid.Columns.Add(new GridColumnViewModel
                {
                    Width = Default.CoefWidthColumn,
                    HContentAligment = HorizontalAlignment.Center,
                    HHeaderContentAligment = HorizontalAlignment.Center,
                    Settings = SettingsType.None,
                    ReadOnly = true,
                    Header = CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnDelta_Txt,
                    FieldBinding = string.Format("RowData.Row.{0}[0].", "CalibrationParameters") + string.Format("{0}.{1}", "B", "ValueGui")
                });
                return;
            }

            // Segments are taken from the first parameter group only, and First throws if
            // _grParams is empty; because columns are shared by all rows, every row's coefficients
            // must follow the same segment order for the bindings to line up.
            var grParams = _grParams.First()
                .Where(e => e.Options.OfType<CoefOption>().Any())
                .GroupBy(gr => gr.Options.OfType<CoefOption>().First().Segment)
                .OrderBy(z => z.Key)
                .ToList();

            for (var i = 0; i < grParams.Count(); i++)
            {
                // A K column is added only when the segment has a parameter with CoefKOption; its
                // header is formatted with the segment key and unit, and for i = 1 it binds to
                // "RowData.Row.CalibrationParameters[1].K.ValueGui".
                if (grParams[i].FirstOrDefault(p => p.Options.OfType<CoefKOption>().Any()) != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Default.CoefWidthColumn,
                        HContentAligment = HorizontalAlignment.Center,
                        HHeaderContentAligment = HorizontalAlignment.Center,
                        Settings = SettingsType.None,
                        ReadOnly = true,
                        Header = string.Format(CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnR_Txt, grParams[i].Key, _calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + string.Format("{0}.{1}", "K", "ValueGui")
                    });
                }

                // A B column is added in the same way when a parameter carries CoefBOption, so a
                // segment with both options gets its K column followed by its B column.
                if (grParams[i].FirstOrDefault(p => p.Options.OfType<CoefBOption>().Any()) != null)
                {
                    Grid.Columns.Add(new GridColumnViewModel
                    {
                        Width = Default.CoefWidthColumn,
                        HContentAligment = HorizontalAlignment.Center,
                        HHeaderContentAligment = HorizontalAlignment.Center,
                        Settings = SettingsType.None,
                        ReadOnly = true,
                        Header = string.Format(CalibrationCaseCommon.Properties.Resources.CalibrationGridColumnB_Txt, grParams[i].Key, _calibrAttributes.Configuration.GetUnit()),
                        FieldBinding = string.Format("RowData.Row.{0}[{1}].", "CalibrationParameters", i) + string.Format("{0}.{1}", "B", "ValueGui")
                    });
                }
            }
        }

        #endregion Public methods
    }
}
