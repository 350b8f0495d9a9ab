/*
 * View model for one I/O direction of the calibration setup. The constructor collects one
 * parameter entry per parameter group of every map device with that direction. It then marks the
 * direction and its parameters as checked according to the parameters already present in the
 * configuration. Checking or unchecking the direction cascades to all parameters, and SubEditing
 * is raised whenever Editing or Checked changes.
 */
using System.Collections.Generic;
using System.Linq;
using Calibration.Configuration;
using Calibration.Configuration.Extensions;
using Calibration.Configuration.TreeNodes;
using Calibration.DeviceMap;
using Calibration.DeviceMap.Models;
using CalibrationUtilityTool.CommonTools;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CalibrationCaseToolMx210.ViewModels.Additional
{
    [POCOViewModelAttribute]
    public class DirectionChannelViewModel
    {
        public TypeDirectionIO Direction { get; }

        public virtual bool Editing { get; set; }

        public bool SubEditing => Editing && Checked;

        public DirectionChannelViewModel(ConfigurationCase config, ConfigurationMap map, TypeDirectionIO direction)
        {
            Direction = direction;

            Parameters = new List<СalibrationParameterViewModel>();

            // Devices are matched by comparing their Direction string with the enum value's name.
            var devs = map.Devices.Where(d => d.Direction == direction.ToString());

            foreach (var d in devs)
            {
                    // Overwritten for each device, so the channel count of the last matching
                    // device is kept.
                    ChannelCount = d.Channels;

                foreach (var pg in d.ParameterGroups)
                {
                    // Created through ViewModelSource so Checked gets change notification and its
                    // handler runs.
                    var calibItem = ViewModelSource.Create(() => new СalibrationParameterViewModel
                    {
                        Id = pg.Name,
                        Name = ResourceHelper.GetResourceLookup(typeof(Properties.Resources), pg.Name),
                        NumberDevice = d.Number
                    });

                    Parameters.AddRange(new[] { calibItem });
                }
            }

            var items = config.Nodes.OfType<CatalogParameter>()
                .Where(e => ((CatalogDevice) e.GetParentNodeByType<CatalogDevice>(config.Nodes)).CalibrationDevice.Direction == direction)
                .ToList();

            // The loop below overwrites each parameter's Checked, so each parameter's own state
            // comes from the configuration.
            Checked = items.Any();

            foreach (var prm in Parameters)
            {
                prm.Checked = items.Any(e => e.CalibrationParameter.Configuration.Name.Equals(prm.Id));
            }
        }

        public bool IsVisible => Parameters.Any();

        public List<СalibrationParameterViewModel> Parameters { get; set; }
        
        public virtual string CheckedTxt { get; set; }

        public virtual bool Checked { get; set; }

        protected void OnCheckedChanged()
        {
            Parameters.ForEach(p => p.Checked = Checked);

            this.RaisePropertyChanged(e => e.SubEditing);
        }

        protected void OnEditingChanged()
        {
            this.RaisePropertyChanged(e => e.SubEditing);
        }

        public int ChannelCount { get; protected set; }

        public virtual bool IsValid
        {
            get
            {
                // Valid when the direction has no parameters or at least one of them is checked.
                return !IsVisible || Parameters.Any(p => p.Checked); 
            }
        }
    }
}
