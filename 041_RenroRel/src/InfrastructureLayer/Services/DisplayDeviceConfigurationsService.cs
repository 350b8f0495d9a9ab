/*
 * Fills the displayed configuration list with one entry per device family. Configurations are
 * grouped by a name key, the last matching entry in DeviceConfigs is kept for each key, and those
 * entries are added on the UI thread. Any failure is logged and leaves the displayed list as far
 * as it got.
 */
using System;
using System.Linq;
using System.Windows;
using CommonFileConfigurationCommunication.ViewModels;
using Jalmenex.Common.Tools.Logging;

namespace RenroRel.InfrastructureLayer.Services
{
    internal class DisplayDeviceConfigurationsService
    {
        public void DisplayConfigurations(CommonProtocolViewModel commonProtocolViewModel)
        {
            try
            {
                // Names containing ')' are keyed by their first space-separated word, others by
                // the full name. With "ABC (v1)" and then "ABC (v2)" both keyed "ABC", the later
                // one, "ABC (v2)", is kept.
                var result = commonProtocolViewModel.DeviceConfigs
                    .GroupBy(config => config.Name.Contains(')')
                        ? config.Name.Split(' ').FirstOrDefault()
                        : config.Name)
                    .Select(group => commonProtocolViewModel.DeviceConfigs
                        .Last(config => config.Name.Contains(group.Key)))
                    .ToList();

                foreach (var deviceConfigurationViewModel in result)
                {
                    // Each add is marshalled to the dispatcher thread, so this method can be
                    // called from a background task; existing displayed entries are not cleared
                    // first.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        commonProtocolViewModel.DisplayedDeviceConfigs.Add(deviceConfigurationViewModel);
                    });
                }
            }
            catch (Exception exception)
            {
                JalmenexLogging.LogErrorException(typeof(MainCommunication), nameof(DisplayConfigurations), string.Empty, exception);
            }
        }
    }
}
