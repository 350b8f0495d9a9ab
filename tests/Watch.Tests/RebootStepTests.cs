/*
 * Checks the firmware wizard's reboot step. Four device doubles are wrapped in view models, one is
 * unchecked, and one has a restart command that throws. The step must restart only the remaining
 * devices and then move the wizard on to its completion step. Each double serves itself as the
 * firmware update service, whose single extra command is the restart. Each successful restart
 * appends that device's info to a list shared by all doubles.
 */
using System.Drawing;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.ProjectClasses;
using Configurer.CommonObjects.Services;
using Configurer.CommonObjects.Services.FirmwareServices;
using DevExpress.Mvvm;
using FenleLix.FirmwareAutoUpdateModels;
using FenleLix.ViewModels.UpdateFirmwareViewModels;
using FluentAssertions;
using Xunit;

namespace Watch.Tests;

public class RebootStepTests
{
    /// <summary>Device double whose firmware update service lists the device's restart command.</summary>
    private sealed class Communication(string info, List<string> rebooted, bool fails) : IDeviceCommunication, IFirmwareUpdateService
    {
        public string ProtocolName => "Test";
        public string Address => info;
        public string Version => "1";
        public string IdentityHash => "";
        public ICommunicationSettings GetCommunicationSettings() => null;
        public string AdditionalInfo => info;
        public Device CurrentDevice { get; set; }
        public Bitmap OnlineImage => null;
        public Bitmap OfflineImage => null;
        public Task<DeviceOnlineStatus> CheckIsOnline() => Task.FromResult(DeviceOnlineStatus.Online);
        public Task<ReadWriteResult> WriteParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public Task<ReadWriteResult> UpdateParameters(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public Task<Dictionary<Parameter, object>> ReadParametersValues(IEnumerable<Parameter> parameters) => throw new NotSupportedException();
        public Task<Device> RereadDevice(string password, CancellationToken cancellationToken) => throw new NotSupportedException();
        /// <summary>
        /// Returns the double itself for any interface it implements, so a request for the firmware
        /// update service finds this object; any other type gives null.
        /// </summary>
        public T GetService<T>() where T : class => this as T;
        public IDictionary<string, IDeviceService> GetServices() => new Dictionary<string, IDeviceService> { [nameof(IFirmwareUpdateService)] = this };
        public string Name => "Update";
        public string UpdateInfoMessage => "";
        public string UpdateFinalMessage { get; set; }
        public IFirmwareFileUpdate FileFirmwareUpdate => null;
        public IFirmwareContentUpdate ContentFirmwareUpdate => null;
        public bool IsUpdateProgressReportable => false;
        public Task<bool> UpdateFirmware(IProgress<int> progress = null) => throw new NotSupportedException();

        /// <summary>
        /// A fresh one-command list is built on each read. The command awaits briefly, so restarts
        /// finish asynchronously, and the lock guards the shared list if several devices restart at
        /// once.
        /// </summary>
        public IEnumerable<AdditionalUpdateServiceCommand> AdditionalCommands =>
        [
            new(async () =>
            {
                await Task.Delay(10);
                if (fails)
                    throw new TimeoutException();
                lock (rebooted)
                    rebooted.Add(info);
            }, "Restart", "Restart failed", "Firmware update")
        ];
    }

    /// <summary>
    /// Minimal wizard parent that offers no notification service.
    /// </summary>
    private sealed class Host : IFirmwareUpdaterParentViewModel
    {
        public INotificationService NotificationService => null;
    }

    [Fact]
    public void Reboot_RebootsOnlyCheckedDevices_ThenShowsCompletionStep()
    {
        var rebooted = new List<string>();
        // The tuple's second item is the fails flag, so only C's restart throws.
        var devices = new[] { ("A", false), ("B", false), ("C", true), ("D", false) }
            .Select(d => new DeviceViewModel(new Device(null, new Communication(d.Item1, rebooted, d.Item2), "Dev"))).ToList();
        var wizard = FirmwareUpdaterViewModel.Create(new Host());
        var step = FirmwareDevicesRebootingViewModel.Create(wizard, devices);
        wizard.FirmwareUpdateContentControl = step;
        step.DevicesToReboot.Select(d => d.DeviceInfo).Should().Equal("Dev A", "Dev B", "Dev C", "Dev D");

        // Unchecking B leaves A, C and D. Because C fails, the test expects only A and then D in
        // the list.
        step.DevicesToReboot[1].IsChecked = false;
        step.IsReadyForRebooting.Should().BeTrue();
        step.Reboot();

        // Reboot returns before the restarts finish, so the test polls for up to three seconds for
        // the wizard to switch to the completion step.
        SpinWait.SpinUntil(() => wizard.FirmwareUpdateContentControl is FirmwareUpdatingCompletionViewModel, TimeSpan.FromSeconds(3)).Should().BeTrue();
        rebooted.Should().Equal("A", "D");
        step.IsReadyForRebooting.Should().BeTrue();
    }
}
