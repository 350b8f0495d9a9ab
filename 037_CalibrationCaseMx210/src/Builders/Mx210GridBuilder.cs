/*
 * Holds the shared setup for grid builders that calibrate a device parameter. The constructor
 * looks up the calibration service entry for the described parameter and the device catalog with
 * the matching direction. It then groups that device's parameter nodes by channel number for
 * derived builders to use. The class itself creates the grid view model and adds the
 * channel-number, signal and status columns and a scheme image, and CreateGrid must come first
 * because the others write to Grid. A static helper builds a per-channel calibration view model
 * whose K and B visibility follows the channel's parameter options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media.Imaging;
using CalibrationCalculation.Interfaces;
using CalibrationCaseCommon.Builders;
using CalibrationCaseCommon.Interface;
using CalibrationCaseCommon.Properties;
using CalibrationCaseCommon.ViewModels.GridViewModel;
using CalibrationCaseCommon.ViewModels.ToolbarGridViewModels;
using CalibrationCaseMx210.Extensions;
using CalibrationCaseMx210.ViewModels.RowViewModels;
using CalibrationUtilityTool.CommonObject;
using Calibration.Configuration;
using Calibration.Configuration.Extensions;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.NodeParameters;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using Signal = CalibrationCaseCommon.Model.Signal;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseMx210.Builders
{
    public abstract class Mx210GridBuilder : GridBuilder
    {
        #region Поля

        /// <summary>
        /// Параметр из дерева
        /// </summary>
        protected readonly ICalibrationDescription _parameter;

        /// <summary>
        /// Оборудование
        /// </summary>
        protected readonly Device _device;

        /// <summary>
        /// Конфигурация калибровки
        /// </summary>
        protected readonly ConfigurationCase _config;

        /// <summary>
        /// Провайдер обработчиков
        /// </summary>
        protected readonly IAlgorithmFactory _fAlgorithm;

        /// <summary>
        /// Интерфейс визуальных элементов
        /// </summary> 
        protected readonly ICalibrationCaseUi _uiInteraction;

        /// <summary>
        /// Нодаэлементов для текущей калибруемой характеристики
        /// </summary> 
        protected readonly IOrderedEnumerable<IGrouping<int, Parameter>> _grGenericParams;

        /// <summary>
        /// Нода панели при выборе калибруемой характеристики
        /// </summary>
        protected readonly IOrderedEnumerable<IGrouping<int, Parameter>> _grParams;

        /// <summary>
        /// Услуга
        /// </summary>
        protected readonly Calibration.Configuration.NodeParameters.CalibrationParameter _calibrAttributes;

        #endregion

        /// <summary>
        /// Throws when no matching calibration entry exists, when that entry has no check points,
        /// or when no device catalog is found. The two groupings are deferred LINQ queries, so they
        /// are evaluated against config.Nodes each time they are enumerated.
        /// </summary>
        protected Mx210GridBuilder(ICalibrationDescription parameter, Device device, ConfigurationCase config, IAlgorithmFactory fAlgorithm, ICalibrationCaseUi uiInteraction)
        {
            _parameter = parameter;
            _device = device;
            _config = config;
            _fAlgorithm = fAlgorithm;
            _uiInteraction = uiInteraction;
            // First() throws InvalidOperationException when the configuration holds no
            // CalibrationService. Only the first service's devices are searched, and the first
            // parameter whose configuration name equals the description's CalibrationParameter is
            // taken.
            _calibrAttributes = config.Services.OfType<CalibrationService>().First().Devices.SelectMany(d => d.Parameters).FirstOrDefault(c => c.Configuration.Name == parameter.CalibrationParameter);
            if (_calibrAttributes == null)
                throw new Exception($"Not found CalibrationParameterService for argument {parameter}");

            
            // A calibration entry without check points is rejected here, before any node lookup.
            if (!_calibrAttributes.CheckPoints.Any())
                throw new ArgumentException("Check points list is empty", "_calibrAttributes");

            // Takes the first Parameter node whose CatalogParameter ancestor names the described
            // parameter and whose CatalogDevice ancestor has the described direction. That node's
            // CatalogDevice becomes the device whose nodes are grouped below.
            var dev = config.Nodes.OfType<Parameter>().
                FirstOrDefault(e => e.GetParentNodeByType<CatalogParameter>(config.Nodes)?.CalibrationParameter.Configuration.Name == parameter.CalibrationParameter &&
                                    e.GetParentNodeByType<CatalogDevice>(config.Nodes)?.CalibrationDevice.Direction == parameter.Direction).GetParentNodeByType<CatalogDevice>(config.Nodes);

            if (dev == null)
                throw new Exception($"Device Not found for argument {parameter.Direction}:{parameter.CalibrationParameter}");

            // Generic parameters are nodes of this device that sit under no CatalogParameter. They
            // are grouped by their CatalogChannel's Number and sorted by it, so nodes on channels
            // 3, 1 and 3 give group 1 and then group 3 with two nodes.
            _grGenericParams = config.Nodes.OfType<Parameter>().
                Where(e => (e.GetParentNodeByType<CatalogParameter>(config.Nodes) == null) && (e.GetParentNodeByType<CatalogDevice>(config.Nodes) == dev)).
                GroupBy(e => e.GetParentNodeByType<CatalogChannel>(config.Nodes).Number).OrderBy(e => e.Key);

            // Same grouping by channel, but limited to nodes that sit under the described
            // calibration parameter within the same device.
            _grParams = config.Nodes.OfType<Parameter>().
                Where(e => e.GetParentNodeByType<CatalogParameter>(config.Nodes)?.CalibrationParameter.Configuration.Name == parameter.CalibrationParameter
                           && e.GetParentNodeByType<CatalogDevice>(config.Nodes) == dev).
                GroupBy(e => e.GetParentNodeByType<CatalogChannel>(config.Nodes).Number).OrderBy(e => e.Key);
        }

        public override void CreateGrid()
        {
            // The cast goes through object so it compiles whatever Grid's declared type is. It
            // succeeds at run time only because the created view model is a GridViewModel.
            Grid = ViewModelSource.Create(() => new Mx210GridViewModel(_uiInteraction));
            ((GridViewModel)(object)Grid).CalibrationCaseType = _parameter.CalibrationCase;
        }

        public override void SetNumberColumn()
        {
            #region Условное обозначение ДЧ

            // Unlike the manual grid, the header here names the channel number.
            var colCalibrationNumber = new GridColumnViewModel
            {
                HContentAligment = HorizontalAlignment.Center,
                BestFit = true,
                Settings = SettingsType.Static,
                ReadOnly = true,
                Header = Resources.CalibrationGridColumnNumChannel_Txt,
                FieldBinding = "RowData.Row.Number",
            };
            Grid.Columns.Add(colCalibrationNumber);

            #endregion
        }

        public override void SetSignalColumn()
        {
            // The header is a format string filled with the unit taken from the calibration
            // entry's configuration.
            var colSignal = new GridColumnViewModel
            {
                BestFit = true,
                Settings = SettingsType.Signal,
                ReadOnly = true,
                Header = string.Format(Resources.CalibrationGridColumnCurSignal_Txt, _calibrAttributes.Configuration.GetUnit()),
                FieldBinding = "RowData.Row.Signal.SignalGui",
            };
            Grid.Columns.Add(colSignal);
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

        public override void SetSchema()
        {
            // The two-letter code of the current thread's UI culture, such as "en", selects the
            // image folder.
            var lang = string.Format("{0}", Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
            // For a parameter named Voltage and the culture en, the pack URI points to
            // Images/Scheme/en/Voltage.png inside the CalibrationCaseMx210 assembly.
            var schemeAbsolutePathImage = string.Format("{0}.png", _parameter.CalibrationParameter);
            ((GridViewModel)(object)Grid).Scheme = new BitmapImage(
                new Uri(@"pack://application:,,,/" + "CalibrationCaseMx210" + ";component/" + @"Images/Scheme/" + lang + "/" + schemeAbsolutePathImage));
        }

        /// <summary>
        /// Gives one calibration view model the given index. K is made visible only when at least
        /// one of the given parameters has a CoefKOption, and B only when one has a CoefBOption, so
        /// an empty prms hides both.
        /// </summary>
        protected static CalibrationViewModel CreateCalibrationParameterInstance(int idx, IEnumerable<Parameter> prms)
        {
            var cl = ViewModelSource.Create(() => new CalibrationViewModel());
            cl.Index = idx;
            cl.K.IsVisible = prms.Any(e => e.Options.OfType<CoefKOption>().Any());
            cl.B.IsVisible = prms.Any(e => e.Options.OfType<CoefBOption>().Any());

            return cl;
        }
    }
}
