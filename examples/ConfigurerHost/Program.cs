// The configurer's part, and no more: composes the communication plug-ins (folder Communications) and the
// watch module (folder Plugins) with MEF, lists each protocol's title and channels, finds a device on the
// channel given on the command line, reads its parameters, prints them, and watches them for one pass.
//   ConfigurerHost [CHANNEL|IP [PASSWORD]]
// CHANNEL is a channel title or id as listed; an IP address is searched by the protocols that find devices
// by address (IDhcpConfigurableCommunication, e.g. MX over Modbus TCP on port 502).
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using Configurer.CommonObjects.Host;
using Configurer.CommonObjects.Interfaces;
using Configurer.CommonObjects.ProjectClasses;
using Jalmenex.Configuration;
using WatchCommonAccessLibrary;

namespace ConfigurerHost;

public sealed class Host : IHost
{
    public Project Project { get; set; } = new Project();
    public IEnumerable<ICommunication> Communications { get; init; } = [];
}

public static class Program
{
    public static async Task<int> Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); // the MX code reads cp1251 strings
        using var container = new CompositionContainer(new AggregateCatalog(
            Catalog(Default.CommunicationFolderPath), Catalog(Default.PluginFolderPath)));
        var host = new Host { Communications = container.GetExports<ICommunication>().Select(Built).Where(c => c != null).ToList() };
        var offline = container.GetExports<IOfflineCommunication>().Select(Built).FirstOrDefault(c => c != null);
        Project.AddKnownTypes(host.Communications.SelectMany(c => c.KnownTypes));

        var channels = new Dictionary<ICommunication, List<CommunicationChannel>>();
        foreach (var communication in host.Communications)
        {
            Console.WriteLine($"{communication.Title} ({communication.ProtocolName})");
            try
            {
                channels[communication] = communication.Channels.ToList();
                channels[communication].ForEach(c => Console.WriteLine($"  channel: {c.Title} [{c.Id}]"));
            }
            catch (Exception e)
            {
                channels[communication] = [];
                Console.WriteLine($"  channels: {e.GetType().Name}: {e.Message}");
            }
        }
        if (offline != null)
            Console.WriteLine($"{offline.Title}: {offline.DeviceConfigurations.Count} configurations");
        if (args.Length == 0)
            return 0;

        var password = args.Length > 1 ? args[1] : "";
        Device device = null;
        if (IPAddress.TryParse(args[0], out var address))
        {
            foreach (var communication in host.Communications.OfType<IDhcpConfigurableCommunication>())
                if ((device = await Try(() => communication.FindDeviceAsync(address, password, CancellationToken.None))) != null)
                    break;
        }
        else
        {
            foreach (var (communication, list) in channels)
            {
                var channel = list.FirstOrDefault(c => c.Title == args[0] || Equals(c.Id?.ToString(), args[0]));
                if (channel != null && (device = await Try(() => communication.FindDeviceAsync(channel, password, CancellationToken.None))) != null)
                    break;
            }
        }
        if (device == null)
        {
            Console.WriteLine($"No device found on {args[0]}");
            return 1;
        }

        host.Project.AddDevice(device);
        var result = await device.ReadAllParameters();
        Console.WriteLine($"{device.DeviceName} {device.DeviceCommunication.AdditionalInfo} at {device.DeviceCommunication.Address}: {result.Status} {result.Message}");
        foreach (var parameter in device.AllDeviceParameters)
            Console.WriteLine($"  {parameter.Name} = {parameter.Value}");

        var watchModule = container.GetExportedValueOrDefault<IWatchModule>();
        if (watchModule != null)
        {
            var watch = watchModule.CreateNewWatch();
            var watchCommunication = new DeviceWatchableCommunication(device.DeviceCommunication);
            watch.AddRangeWatchables(device.AllDeviceParameters.Select(p => new ParameterWatchable(p, device.DeviceName, watchCommunication)));
            watch.StartWatch();
            var read = watchCommunication.ReadOnce.Wait(TimeSpan.FromSeconds(10));
            watch.PauseWatch();
            Console.WriteLine(read ? "Watch, one pass:" : "Watch: no pass within 10 s");
            foreach (var watchable in watch.CurrentWatchables)
                Console.WriteLine($"  {watchable.Source}/{watchable.Name} = {watchable.Value?.ModelValue} {watchable.ErrorMessage}");
        }
        return 0;
    }

    /// <summary>
    /// The exports of the plug-in assemblies in a folder beside the program. Types that cannot load
    /// (views, where WPF is absent) are left out.
    /// </summary>
    private static ComposablePartCatalog Catalog(string folder)
    {
        var path = Path.Combine(AppContext.BaseDirectory, folder);
        var files = Directory.Exists(path) ? Directory.GetFiles(path, "*.dll") : [];
        return new TypeCatalog(files.Select(Assembly.LoadFrom).SelectMany(assembly =>
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }));
    }

    /// <summary>
    /// A plug-in's part, or null where it cannot be built here (one whose constructor makes its views, where WPF is
    /// absent): named and left out.
    /// </summary>
    private static T Built<T>(Lazy<T> export) where T : class
    {
        try
        {
            return export.Value;
        }
        catch (System.ComponentModel.Composition.CompositionException e)
        {
            Console.WriteLine($"{typeof(T).Name} left out: {e.RootCauses.LastOrDefault()?.GetBaseException().Message}");
            return null;
        }
    }

    private static async Task<Device> Try(Func<Task<Device>> find)
    {
        try
        {
            return await find();
        }
        catch (Exception e)
        {
            Console.WriteLine($"  search: {e.GetType().Name}: {e.Message}");
            return null;
        }
    }
}
