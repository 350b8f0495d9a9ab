// Jobs of the file-configuration plug-in (041 RenroRel) and the offline plug-in (017): 041 finds the device that
// the test configuration file describes on the Jalmenex device stand-in (socat pty pair) and reads it, and builds
// an offline device from the file; 017 lists the configurations of the plug-ins it imports and builds an offline
// device from one through its owner. 041's constructor builds its WPF views, absent here: the tests make the
// plug-in without it and give it the view models that constructor makes.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Runtime.CompilerServices;
using CommonFileConfiguration.Tests;
using CommonFileConfigurationCommunication.ViewModels;
using CommunicationsUiControls.ViewModels;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using FenleLix.Localization.Properties;
using FluentAssertions;
using RenroRel;
using RenroRel.InfrastructureLayer.ViewModels;
using Xunit;

namespace PluginHosting.Tests;

public class PluginTests
{
    /// <summary>
    /// The configuration file copied next to the test binaries; Configuration describes it to the
    /// plug-in.
    /// </summary>
    static readonly string File = Path.Combine(AppContext.BaseDirectory, "Data", "jalmenex-device.owencfg");
    static readonly FileDeviceConfiguration Configuration = new("JLX-100", "Tests", "Jalmenex test device", "2.1", File);

    /// <summary>
    /// GetUninitializedObject skips the constructor and leaves every field at its default. The
    /// helper then fills only what the tests use: the common and find view models, and a
    /// configuration list holding just Configuration.
    /// </summary>
    static MainCommunication RenroRel()
    {
        var plugin = (MainCommunication)RuntimeHelpers.GetUninitializedObject(typeof(MainCommunication));
        typeof(MainCommunication).GetField("_commonViewModel", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, new CommonProtocolViewModel());
        typeof(MainCommunication).GetField("_findViewModel", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(plugin, new FindViewModel());
        typeof(MainCommunication).GetProperty("DeviceConfigurations")!.SetValue(plugin, new List<IDeviceConfiguration> { Configuration });
        return plugin;
    }

    /// <summary>
    /// One line of Name=Value pairs over all device parameters, e.g. "DEV=JLX-100 PV=23.5 CNT=-1234
    /// R.S=True".
    /// </summary>
    static string Show(Device device) => string.Join(" ", device.AllDeviceParameters.Select(p => $"{p.Name}={p.Value}"));

    [PtyTheory]
    [InlineData(16, "DEV=JLX-100 PV=23.5 CNT=-1234 R.S=True", "")]
    [InlineData(17, "DEV=JLX-100 PV=0 CNT=0 R.S=0", "FileConfiguration_DeviceOfflineWarning")]
    public async Task RenroRel_FindDeviceAsync_FindsTheConfiguredDeviceAtTheAddressAndReadsIt(int address, string values, string warning)
    {
        using var pty = new PtyPair();
        pty.StartJalmenexDevice();
        var plugin = RenroRel();
        // The plug-in finds the configuration selected in its common view model, at the address
        // set in its find view model.
        plugin.CommonViewModel.SelectedConfiguration = new DeviceConfigurationViewModel(Configuration, plugin.Title, File);
        plugin.FindViewModel.DeviceAddress = address;

        var device = await plugin.FindDeviceAsync(Channel(pty.Program), "", CancellationToken.None);

        device.IsDeviceOnline.Should().Be(warning == "");
        Show(device).Should().Be(values);
        // An online device has no statuses; an offline one has exactly the warning text.
        device.Statuses.Select(s => s.Message).Should().Equal(warning == "" ? [] : [Resources.ResourceManager.GetString(warning)]);
        plugin.GetChannel(device.DeviceCommunication).Should().BeNull(); // a pty is not one of the system's serial ports
    }

    [PtyTheory]
    [InlineData("16", "DEV=JLX-100 PV=23.5 CNT=-1234 R.S=True")]
    [InlineData("17", null)]
    public async Task RenroRelManualSearch_ReturnsTheDeviceThatAnswersAndNullOtherwise(string address, string? values)
    {
        using var pty = new PtyPair();
        pty.StartJalmenexDevice();
        // Runs the manual search service on its own, wired to a view model whose configuration to
        // add is the test file, plus the load and construct services.
        var viewModel = new CommonProtocolViewModel { SelectedConfigurationToAdd = new DeviceConfigurationViewModel(Configuration, "", File) };
        var search = new RenroRel.InfrastructureLayer.Services.ManualSearchDeviceService(viewModel,
            new RenroRel.InfrastructureLayer.Services.LoadDeviceConfigurationService(), new RenroRel.ApplicationLayer.Services.ConstructDeviceService());

        // The address goes in as text; when nothing answers the search returns null, not an
        // offline device.
        var device = await search.FindDeviceAsync(Channel(pty.Program), address, CancellationToken.None);

        (device == null ? null : Show(device)).Should().Be(values);
    }

    /// <summary>
    /// Builds a serial channel for a pty path through SerialPortChannel's non-public constructor.
    /// </summary>
    static SerialPortChannel Channel(string port) => (SerialPortChannel)Activator.CreateInstance(typeof(SerialPortChannel),
        BindingFlags.NonPublic | BindingFlags.Instance, null, [port, port, port, (byte)255], null)!;

    [Fact]
    public async Task OfflinePlugin_ListsTheConfigurationsOfTheImportedPluginsAndBuildsAnOfflineDeviceThroughItsOwner()
    {
        // The catalog holds only the offline plug-in; ComposeExportedValue adds the RenroRel
        // instance as the ICommunication it imports, so that instance's configurations are the
        // only ones listed.
        using var container = new CompositionContainer(new TypeCatalog(typeof(OfflineCommunication.MainOfflineCommunication)));
        var renroRel = RenroRel();
        container.ComposeExportedValue<ICommunication>(renroRel);
        var offline = container.GetExportedValue<IOfflineCommunication>();
        // The view model sits in a private Lazy field; reading Value creates it.
        var viewModel = ((Lazy<OfflineCommunication.ViewModels.OfflineViewModel>)offline.GetType()
            .GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(offline)!).Value;

        offline.DeviceConfigurations.Should().Equal(Configuration);
        // Each listed configuration must name its owner plug-in's Title as its protocol.
        viewModel.DeviceConfigs.Select(c => (c.Name, c.Protocol, c.ConfigurationPath)).Should().Equal((Configuration.Name, renroRel.Title, File));
        offline.CanSearchDevice.Should().BeFalse();
        // The offline find builds from the selected configuration, so one is chosen first.
        viewModel.SelectedConfiguration = viewModel.DeviceConfigs[0];
        var device = await offline.FindDeviceAsync(offline.Channels.Single(), "", CancellationToken.None);

        // 041's ReadConfiguration: the device of the file, offline, with the file's default values.
        device.DeviceName.Should().Be("JLX-100");
        device.DeviceCommunication.Should().BeOfType<DeviceOfflineCommunication>().Which.ProtocolName.Should().Be(renroRel.Title);
        Show(device).Should().Be("DEV=JLX-100 PV=0 CNT=0 R.S=0");
        // Updating the offline communication with null must keep the same set of service keys.
        offline.UpdateCommunication(device.DeviceCommunication, null).GetServices().Keys.Should().BeEquivalentTo(device.DeviceCommunication.GetServices().Keys);
    }

    /// <summary>
    /// Rows: end 300 then start 0 leaves no error on start, and start stays 0; an empty start stays
    /// 0. Start 30 over end 20 is stored despite the min-greater error. End 300 after start 30
    /// gives WrongAddress and leaves start at 30.
    /// </summary>
    [Theory]
    [InlineData("AddressEnd", "300", "AddressStart", "0", "AddressStart", "", 0)]
    [InlineData("AddressStart", "", "AddressEnd", "5", "AddressEnd", "", 0)]
    [InlineData("AddressEnd", "20", "AddressStart", "30", "AddressStart", "ConfigurationProtocol_RS_AddressMinGreaterThenMaxError", 30)]
    [InlineData("AddressStart", "30", "AddressEnd", "300", "AddressEnd", "WrongAddress", 30)]
    public void RenroRelScan_ChecksEachAddressAgainstTheOtherStoredOne(string first, string firstValue, string second, string secondValue,
        string field, string error, int start)
    {
        var plugin = RenroRel();
        // ViewModelSource.Create builds the view model through DevExpress's POCO support, which
        // generates a runtime subclass of it.
        var scan = DevExpress.Mvvm.POCO.ViewModelSource.Create(() => new ScanNetworkViewModel(plugin, 8));
        typeof(ScanNetworkViewModel).GetProperty(first)!.SetValue(scan, firstValue);
        typeof(ScanNetworkViewModel).GetProperty(second)!.SetValue(scan, secondValue);

        // string.Format fills any placeholders with 0 and 254; texts without placeholders,
        // including the empty one, pass through unchanged.
        scan[field].Should().Be(string.Format(Resources.ResourceManager.GetString(error) ?? "", 0, 254));
        plugin.AddressStart.Should().Be(start);
    }

    /// <summary>
    /// Runs once as the test assembly loads, so every thread without its own culture formats
    /// numbers as "23.5", not with a comma.
    /// </summary>
    [ModuleInitializer]
    internal static void InvariantCulture() => System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
}
