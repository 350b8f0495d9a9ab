/*
 * Configurer messages are fed as newline-joined JSON text into a ConfigurerMessageService that the
 * test registers in place of the program's own. The test then waits for the effect on the device
 * list view model or on the main window. Open builds the window through TestApp.OpenMainWindow
 * with that replacement and keeps the service instance the container creates. It sends the first
 * batch of lines and returns a Send delegate so a test can push more lines into the same service
 * later. Every message uses the device id D, so each test works on a single device.
 */
using Avalonia;
using Avalonia.Headless.XUnit;
using GraphicsUtility.ConfigurerIntegration.Services;
using GraphicsUtility.App.Views;
using Microsoft.Extensions.DependencyInjection;

namespace GraphicsUtility.App.Tests;

/// <summary>
/// Configurer messages, one JSON line each, through the registered channel service and resolvers to the main
/// window view model's handlers.
/// </summary>
public class ConfigurerChannelTests
{
    /// <summary>
    /// These are static readonly, so they are made once and shared by all tests in the class. P1
    /// and P2 always sit on device D.
    /// </summary>
    private static readonly Guid D = Guid.NewGuid(), P1 = Guid.NewGuid(), P2 = Guid.NewGuid();

    /// <summary>
    /// With $$$, single and double braces stay literal JSON and only {{{ }}} interpolates. The
    /// address argument lets the connection test resend the same device with another host.
    /// </summary>
    private static string Device(string address = "127.0.0.1") =>
        $$$"""{"CommunicationProtocol":"Modbus","DeviceName":"MX210","UserDeviceName":"Boiler","Id":"{{{D}}}","ModbusAddress":1,"DeviceConnection":{"ConnectionType":"Tcp","Address":"{{{address}}}","Port":1502}}""";

    /// <summary>
    /// The tests add a parameter with this message alone, so it carries the full device JSON and
    /// not just the device id.
    /// </summary>
    private static string Param(Guid id, string name) =>
        $$$"""{"ConfigurerMessageType":"Parameter","DeviceMessage":{{{Device()}}},"ParameterDto":{"Id":"{{{id}}}","Name":"{{{name}}}","FullName":"{{{name}}}","ElementType":"Float","ModbusReadCommand":"ReadHoldingRegisters","ModbusAddress":0,"ModbusConverterData":{"DataLength":4},"DataLength":2}}""";

    private static (MainWindow Window, ViewModels.DeviceListViewModel List, Action<string[]> Send) Open(params string[] lines)
    {
        // The factory lambda stores the instance here. Send depends on the container having
        // created it while OpenMainWindow resolved the view model.
        IConfigurerMessageService? service = null;
        var (window, _) = TestApp.OpenMainWindow(s =>
            s.AddSingleton<IConfigurerMessageService>(p => service = ActivatorUtilities.CreateInstance<ConfigurerMessageService>(p)));
        // Each call joins its lines with \n and gives Start a new StringReader, so one call is one
        // stream of lines.
        void Send(string[] l) => service!.Start(new StringReader(string.Join("\n", l)));
        Send(lines);
        return (window, window.DeviceList(), Send);
    }

    /// <summary>
    /// The three cases are unparseable JSON, an unknown message type, and a parameter message with
    /// an empty ParameterDto and no DeviceMessage.
    /// </summary>
    [AvaloniaTheory]
    [InlineData("{broken")]
    [InlineData("""{"ConfigurerMessageType":"Undefined"}""")]
    [InlineData("""{"ConfigurerMessageType":"Parameter","ParameterDto":{}}""")]
    public async Task BadLine_IsSkipped_AndTheParameterAfterItIsAdded(string badLine)
    {
        // The bad line comes first, so the parameter appearing proves the reader kept going past
        // it.
        var (_, list, _) = Open(badLine, Param(P1, "T1"));
        await TestApp.WaitFor(() => list.GetParameter(P1)?.Name == "T1");
    }

    [AvaloniaFact]
    public async Task RenameAndConnectionChange_ReachTheDevice()
    {
        var (_, list, _) = Open(Param(P1, "T1"),
            $$$"""{"ConfigurerMessageType":"UpdatedDevice","DeviceId":"{{{D}}}","DeviceName":"MX210","UserDeviceName":"Renamed"}""",
            $$$"""{"ConfigurerMessageType":"UpdateDeviceConnection","DeviceMessage":{{{Device("localhost")}}}}""");
        // "Renamed" comes from UpdatedDevice and "localhost" from the connection change. The
        // connection message carries UserDeviceName "Boiler", so this result also shows that the
        // connection update leaves the user name alone.
        await TestApp.WaitFor(() => list.GetNameForFile(D) == "Renamedlocalhost");
    }

    [AvaloniaFact]
    public async Task DeletedDevice_IsRemoved_AndAddParametersBringsItsParametersBack()
    {
        var (_, list, send) = Open(Param(P1, "T1"), Param(P2, "T2"), $$$"""{"ConfigurerMessageType":"RemoveDevice","DeviceIds":["{{{D}}}"]}""");
        // The test first waits until both parameters are seen, then waits for the RemoveDevice
        // line to clear them.
        await TestApp.WaitFor(() => list.GetParameterIds().Count == 2);
        await TestApp.WaitFor(() => list.GetParameterIds().Count == 0);

        // This message holds only the device and no parameter list. Getting P1 and P2 back means
        // the handler restores the parameters the device had before it was removed.
        send([$$$"""{"ConfigurerMessageType":"AddParameters","DeviceMessage":{{{Device()}}}}"""]);
        await TestApp.WaitFor(() => list.GetParameterIds().SetEquals([P1, P2]));
    }

    [AvaloniaFact]
    public async Task SizePositionAndClose_ReachTheMainWindow()
    {
        var (window, _, send) = Open("""{"ConfigurerMessageType":"WindowSize","Width":900,"Height":400,"State":0}""");
        await TestApp.WaitFor(() => window.Width == 900 && window.Height == 400);

        send(["""{"ConfigurerMessageType":"Position","Top":40,"Left":30}"""]);
        // Width is expected to be 872 after the Position message, not the 900 set just before, so
        // this message changes the size as well as the position.
        await TestApp.WaitFor(() => window.Position == new PixelPoint(30, 40) && window.Width == 872);

        // With ConfirmationRequired false, the window closes without asking, so it ends up not
        // visible.
        send(["""{"ConfigurerMessageType":"CloseChart","ConfirmationRequired":false}"""]);
        await TestApp.WaitFor(() => !window.IsVisible);
    }
}
