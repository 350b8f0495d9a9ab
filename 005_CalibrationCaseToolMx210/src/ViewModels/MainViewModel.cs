/*
 * Composes a calibration case from three child view models (channel, case and calibration), each
 * created as a DevExpress POCO proxy over the same case configuration and device map. Editing
 * state is pushed down to all three, and the whole is valid only when every child exists and
 * reports valid. GetConfiguration assembles the result. It copies device and protocol from the
 * source case, builds a tooltip from the checked directions and parameters, and sets the order
 * from the selected strategies. It then adds the calibration parameter service and the nodes
 * generated for it.
 */
using System.Linq;
using System.Collections.Generic;

using Calibration.Configuration;
using Calibration.Configuration.Services;
using Calibration.Configuration.TreeNodes;
using Calibration.Configuration.NodeParameters;
using Calibration.DeviceMap;
using Calibration.DeviceMap.Models;
using Calibration.DeviceMap.Models.Communication;
using Calibration.DeviceMap.DataTypes;
using Calibration.Configuration.NodeOptions;
using Calibration.Configuration.ViewSettings;
using Calibration.Configuration.Communications;
using Calibration.Configuration.Enums;

using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

using CalibrationUtilityTool.CommonResources.ViewModel;
using CalibrationUtilityTool.CommonTools;

using CalibrationCaseToolMx210.Properties;
using CalibrationCaseToolMx210.ViewModels.Additional;

namespace CalibrationCaseToolMx210.ViewModels
{
    [POCOViewModel]
    public partial class MainViewModel : MainViewModelBase
    {
        private const ushort caibrationAccessRegistry = 61616;
        private const ushort caibrationValueRegistry = 61618;

        /// <summary>
        /// These are shared with all three child view models and read again by GetConfiguration.
        /// </summary>
        readonly ConfigurationCase _caseConfig;
        readonly ConfigurationMap _devMap;

        public MainViewModel(ConfigurationCase caseConfig, ConfigurationMap map)
        {
            _caseConfig = caseConfig;
            _devMap = map;

            ChannelContent = ViewModelSource.Create(() => new ChannelViewModel(_caseConfig, _devMap));
            CaseContent = ViewModelSource.Create(() => new CaseViewModel(_caseConfig, _devMap));
            // Only the calibration view model receives this instance, which gives it a reference
            // back to the parent.
            CalibrationContent = ViewModelSource.Create(() => new CalibrationViewModel(this, _caseConfig, _devMap));
        }

        public void SetEditing(bool editing)
        {
            ChannelContent.SetEditung(editing);
            CaseContent.SetEditung(editing);
            CalibrationContent.SetEditung(editing);
        }

        //Отслеживание ошибок валидации
        public bool IsValid => ChannelContent?.IsValid == true && CaseContent?.IsValid == true && CalibrationContent?.IsValid == true;

        public virtual ChannelViewModel ChannelContent { get; protected set; }
        public virtual CaseViewModel CaseContent { get; protected set; }
        public virtual CalibrationViewModel CalibrationContent { get; protected set; }


        /// <summary>
        /// Сообщение с информацией о выбранных методиках калибровки
        /// </summary>
        /// <returns>Информация</returns>
        private string GetTooltip()
        {
            // The tooltip gets one block per checked direction, input first: a line with the
            // direction label, the selected strategy name and CheckPointCount, then a line of
            // checked parameter names. With nothing checked it stays empty. For example, input
            // checked with parameters A and B, where only A has sensor type S, adds the strategy
            // line and then "A[S] B".
            string tooltip = string.Empty;

            //Вход
            if (ChannelContent.InputDirectionChannel.Checked)
            {
                //Методика
                tooltip = string.IsNullOrEmpty(tooltip)
                    ? $"{Resources.InputTxt}: {CaseContent.InputStrategies.SelectedStrategy?.Name}({CalibrationContent.CheckPointCount} точк.)"
                    : $"{tooltip}\n{Resources.InputTxt}: {CaseContent.InputStrategies.SelectedStrategy?.Name}({CalibrationContent.CheckPointCount} точк.)";
                //Калибруемые параметры
                tooltip = string.IsNullOrEmpty(tooltip)
                    ? string.Join(" ", ChannelContent.InputDirectionChannel.Parameters
                        .Where(e => e.Checked)
                        .Select(e => string.Format("{0}{1}",
                        e.Name, GetTooltipSensorType(CalibrationContent.Rows.FirstOrDefault(r => r.Parameter.Id == e.Id)?.SensorType.SelectedItem?.Name)))
                        )
                    //Иначе, на новую строку(вторая и т.д)
                    : $"{tooltip}\n" + string.Join(" ",
                    ChannelContent.InputDirectionChannel.Parameters
                        .Where(e => e.Checked)
                        .Select(e => string.Format("{0}{1}",
                        e.Name, GetTooltipSensorType(CalibrationContent.Rows.FirstOrDefault(r => r.Parameter.Id == e.Id)?.SensorType.SelectedItem?.Name)))
                    );
            }

            //Выход
            if (ChannelContent.OutputDirectionChannel.Checked)
            {
                //Методика
                tooltip = string.IsNullOrEmpty(tooltip)
                    ? $"{Resources.OutputTxt}: {CaseContent.OutputStrategies.SelectedStrategy?.Name}({CalibrationContent.CheckPointCount} точк.)"
                    : $"{tooltip}\n{Resources.OutputTxt}: {CaseContent.OutputStrategies.SelectedStrategy?.Name}({CalibrationContent.CheckPointCount} точк.)";

                // Each checked parameter is paired with the calibration row whose parameter id
                // matches, and that row's selected sensor type is appended in brackets. A missing
                // row or an unselected sensor type adds nothing.
                tooltip = string.IsNullOrEmpty(tooltip)
                    ? string.Join(" ", ChannelContent.OutputDirectionChannel.Parameters
                        .Where(e => e.Checked)
                        .Select(e => string.Format("{0}{1}",
                        e.Name, GetTooltipSensorType(CalibrationContent.Rows.FirstOrDefault(r => r.Parameter.Id == e.Id)?.SensorType.SelectedItem?.Name)))
                        )
                    //Иначе, на новую строку(вторая и т.д)
                    : $"{tooltip}\n" + string.Join(" ",
                    ChannelContent.OutputDirectionChannel.Parameters
                        .Where(e => e.Checked)
                        .Select(e => string.Format("{0}{1}",
                        e.Name, GetTooltipSensorType(CalibrationContent.Rows.FirstOrDefault(r => r.Parameter.Id == e.Id)?.SensorType.SelectedItem?.Name)))
                    );
            }

            return tooltip;
        }

        /// <summary>
        /// Сообщение с информацией об источнике воздействия и приемнике физической величины
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private string GetTooltipSensorType(string name)
        {
            // string.Format writes a null argument as empty text, so a parameter without a sensor
            // type appears by name alone.
            if (!string.IsNullOrEmpty(name))
            {
                return $"[{name}]";
            }
            return null;
        }

        /// <summary>
        /// Извлечение конфигурации выбранного кейса
        /// </summary>
        /// <returns>Конфигурация</returns>
        public ConfigurationCase GetConfiguration()
        {
            // A new case is created, and only Dev and ProtocolType are copied from the source
            // case.
            var config = ConfigurationCase.CreateCase();

            config.Dev = this._caseConfig.Dev;
            config.ProtocolType = this._caseConfig.ProtocolType;
            config.Tooltip = GetTooltip();
            // Order is 100 when either direction's selected strategy id is "MeasurementMeans",
            // otherwise 500. A direction with no selection compares as null and does not match.
            config.Order = CaseContent.InputStrategies.SelectedStrategy?.Id == "MeasurementMeans" || CaseContent.OutputStrategies.SelectedStrategy?.Id == "MeasurementMeans" ? 100 : 500;

            // The service has to be added first, because the nodes are generated from the
            // CalibrationService taken out of config.Services. First throws if the list holds
            // none.
            config.Services.Add(CalibrationContent.GetCalibrationParameterService());

            //Полный набор сервисов из внедренного кейса
            config.Nodes.AddRange(GetCalibrationNodes(config.Services.OfType<CalibrationService>().First()));
            return config;
        }

        /// <summary>
        /// Генерация кода доступа для регистров
        /// </summary>
        /// <param name="dev">Номер устройства</param>
        /// <param name="ch">Номер канала</param>
        /// <param name="pr">Номер единицы измерения</param>
        /// <returns>Код доступа</returns>
        private int GetAccessCode(int dev, int ch, int pr)
        {
            // Packs 4902 into the upper 16 bits, dev into bits 10-15, ch into bits 5-9 and pr into
            // bits 0-4, masking off higher bits of each argument. Example: dev 1, ch 2, pr 3 gives
            // 321257472 + 1024 + 64 + 3 = 321258563. dev 65 would be stored as 1.
            return (4902 << 16) + ((dev & 0x3F) << 10) + ((ch & 0x1F) << 5) + (pr & 0x1F);
        }

    }
}
