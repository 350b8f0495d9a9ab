/*
 * Builds the grid for entering coefficients by hand. It creates a grid view model, adds read-only
 * columns for row number, parameter name and calibration status, adds one editable coefficient
 * column, and adds one row per calibration parameter. Every override works on Grid from the
 * GridBuilder base, so CreateGrid has to run before the column and row methods, which add to
 * Grid.Columns and Grid.Rows. All rows share the utility and UI interface given to the
 * constructor, and each row is linked back to the grid through ParentViewModel.
 */
using System.Collections.Generic;
using System.Windows;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseMx210.Common;
using CalibrationCaseMx210.Model;
using CalibrationCaseMx210.ViewModels.ManualGridViewModel;
using CalibrationUtilityTool.CommonObject.CalibrationCases;
using DevExpress.Mvvm.POCO;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Properties;

namespace CalibrationCaseMx210.Builders
{
    public class ManualGridBuilder : GridBuilder
    {
        #region Поля

        /// <summary>
        /// Оборудование
        /// </summary>
        protected readonly ICalibrationParameterUtility _deviceUtility;

        /// <summary>
        /// Параметры для калибровки
        /// </summary>
        protected readonly List<CalibrationParameter> _calcParameters;

        /// <summary>
        /// UI interface that SetRows passes into every row view model it creates.
        /// </summary>
        protected readonly ICalibrationCaseUi _uiInteraction;

        #endregion

        /// <summary>
        /// The list is stored by reference, not copied, so its contents and order at the moment
        /// SetRows runs decide the rows and their numbers.
        /// </summary>
        public ManualGridBuilder(ICalibrationParameterUtility deviceUtility, ICalibrationCaseUi calibrationCaseUi, List<CalibrationParameter> calcParameters)
        {
            _deviceUtility = deviceUtility;
            _calcParameters = calcParameters;
            _uiInteraction = calibrationCaseUi;
        }

        public override void CreateGrid()
        {
            // Assigns a new grid, so any columns or rows added to an earlier Grid are no longer
            // reachable through the builder.
            Grid = ViewModelSource.Create<ManualGridViewModel>();
        }

        public override void SetNumberColumn()
        {
            #region Условное обозначение ДЧ

            // Binds to the row's Number, which SetRows sets from its 1-based counter.
            var colCalibrationNumber = new GridColumnViewModel
			{
				BestFit = true,
				HContentAligment = HorizontalAlignment.Center,
                Settings = SettingsType.Static,
				ReadOnly = true,
                Header = Resources.CalibrationGridColumnNumber_Txt,
			    FieldBinding = "RowData.Row.Number",
			};
            Grid.Columns.Add(colCalibrationNumber);

            #endregion

            #region Наименование ДЧ

            // The format produces the binding path RowData.Row.CalibrationAttribute.Text.
            var colCalibrationAttribute = new GridColumnViewModel
            {
                BestFit = true,
                Settings = SettingsType.Static,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnParameter_Txt,
                FieldBinding = string.Format("RowData.Row.{0}.{1}", "CalibrationAttribute", "Text"),
            };
            Grid.Columns.Add(colCalibrationAttribute);

            #endregion
        }

        public override void SetStatusColumn()
        {
            #region Статус градуировки

            var calibrationStatusColumn = new GridColumnViewModel
            {
                Settings = SettingsType.ColorUnvalidation,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnStatus_Txt,
                FieldBinding = "RowData.Row.CalibrationStatus",
            };
            Grid.Columns.Add(calibrationStatusColumn);

            #endregion
        }

        public override void SetCoefficientColumn()
        {
            // The format produces RowData.Row.CalibrationParameters[0].K, so only the K of the
            // first calibration entry is shown and edited. This is the only column this builder
            // leaves writable.
            Grid.Columns.Add(new GridColumnViewModel
            {
                Width = Default.CoefWidthColumn,
                HContentAligment = HorizontalAlignment.Center,
				Settings = SettingsType.Edit | SettingsType.ColorCalibrationInvalidationEditable | SettingsType.Validation,
                ReadOnly = false,
                Header = Resources.CalibrationGridColumnValue_Txt,
                FieldBinding = string.Format("RowData.Row.{0}[0].{1}", "CalibrationParameters", "K"),
            });
        }

        public override void SetRows()
        {
            // Numbering starts at 1. With three parameters, the rows get 1, 2 and 3 in list order,
            // and an empty list adds no rows.
            int idx = 1;
            foreach (var grParam in _calcParameters)
            {
                var row = ViewModelSource.Create(
                    () => new ManualGridRowViewModel(idx, grParam, _deviceUtility, _uiInteraction));
                // Links the row to the grid that holds it before the row is added.
                row.ParentViewModel = Grid;
                Grid.Rows.Add(row);
                idx++;
            }
        }
    }
}
