/*
 * Holds the channel panels for both directions: one DirectionChannelViewModel built for input and
 * one for output from the same case and map. Each panel is labelled from resources, and the pair
 * is indexed by direction name. Editing and validity are passed through to both panels.
 */
using CalibrationCaseToolMx210.ViewModels.Additional;
using Calibration.Configuration;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using Calibration.DeviceMap.DataTypes;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;
using System.Collections.Generic;
using System.Linq;
using Res = CalibrationCaseToolMx210.Properties.Resources;
namespace CalibrationCaseToolMx210.ViewModels
{
    [POCOViewModel]
    public class ChannelViewModel
    {
        public ChannelViewModel(ConfigurationCase config, ConfigurationMap map)
        {
            InputDirectionChannel = ViewModelSource.Create(() => new DirectionChannelViewModel(config, map, TypeDirectionIO.Input));
            InputDirectionChannel.CheckedTxt = Res.InputTxt + @":";

            OutputDirectionChannel = ViewModelSource.Create(() => new DirectionChannelViewModel(config, map, TypeDirectionIO.Output));
            OutputDirectionChannel.CheckedTxt = Res.OutputTxt + @":";

            // Keys are each panel's Direction as text; ToDictionary throws if both panels report
            // the same direction.
            Channels = new[] { InputDirectionChannel, OutputDirectionChannel }
                .ToDictionary(k => k.Direction.ToString(), v => v);
        }

        public Dictionary<string, DirectionChannelViewModel> Channels { get; }

        /// <summary>
        /// Устанавливает возможность редактировать панель(dev-ы)
        /// </summary>
        public void SetEditung(bool editing)
        {
            // Either property can be replaced, including with null, so each panel is updated only
            // when it is set.
            if (InputDirectionChannel != null)
            {
                InputDirectionChannel.Editing = editing;
            }

            if (OutputDirectionChannel != null)
            {
                OutputDirectionChannel.Editing = editing;
            }
        }

        public virtual DirectionChannelViewModel InputDirectionChannel { get; set; }

        public virtual DirectionChannelViewModel OutputDirectionChannel { get; set; }

        /// <summary>
        /// Unlike SetEditung, this has no null checks and needs both panels to be set.
        /// </summary>
        public virtual bool IsValid => InputDirectionChannel.IsValid && OutputDirectionChannel.IsValid;
    }
}
