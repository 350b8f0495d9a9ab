// The host's side of the watch module: nothing else implements IWatchable/IWatchableCommunication.
using System.ComponentModel;
using Configurer.CommonObjects.CommunicationClasses;
using Configurer.CommonObjects.ConfigurationClasses;
using WatchCommonAccessLibrary;

namespace ConfigurerHost;

/// <summary>
/// One device parameter in a watch.
/// </summary>
public sealed class ParameterWatchable(Parameter parameter, string source, IWatchableCommunication communication) : IWatchable
{
    /// <summary>
    /// The watch starts with the parameter's value at construction, and a Read replaces it only
    /// when that parameter was read.
    /// </summary>
    private IValue _value = new SimpleValue(parameter.Value);
    private string _errorMessage;

    public event PropertyChangedEventHandler PropertyChanged;

    public Parameter Parameter => parameter;
    public string Name => parameter.Name;
    /// <summary>
    /// For example, parameter "Gain" with parent "Input" gives "Input/Gain"; only the direct parent
    /// is prefixed.
    /// </summary>
    public string FullName => parameter.Parent == null ? parameter.Name : $"{parameter.Parent.Name}/{parameter.Name}";
    public string Source => source;
    /// <summary>
    /// ReadWrite counts as both readable and writable.
    /// </summary>
    public bool CanRead => parameter.AccessRights is AccessRights.Read or AccessRights.ReadWrite;
    public bool CanWrite => parameter.AccessRights is AccessRights.Write or AccessRights.ReadWrite;
    public string DataTemplate => parameter.ParameterType.ToString();
    public Guid Id => parameter.Id;
    public IWatchableCommunication Communication => communication;

    public IValue Value
    {
        get => _value;
        // PropertyChanged is raised on every set, even when the same value is set again.
        set { _value = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))); }
    }

    public string ErrorMessage
    {
        get => _errorMessage;
        set { _errorMessage = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ErrorMessage))); }
    }
}

/// <summary>
/// The watch's reads and writes through the device's communication.
/// </summary>
public sealed class DeviceWatchableCommunication(IDeviceCommunication communication) : IWatchableCommunication
{
    /// <summary>Set once a read has run.</summary>
    public ManualResetEventSlim ReadOnce { get; } = new();

    public void Read(IEnumerable<IWatchable> watchables)
    {
        // The cast throws for any watchable that is not a ParameterWatchable.
        var list = watchables.Cast<ParameterWatchable>().ToList();
        // The watch's thread blocks on the asynchronous read. A null result counts as an empty
        // dictionary, so every watchable then gets "not read".
        var values = communication.ReadParametersValues(list.Select(w => w.Parameter)).GetAwaiter().GetResult() ?? [];
        foreach (var watchable in list)
        {
            // A parameter missing from the result keeps its previous Value but gets "not read"; a
            // parameter that was read gets a new value and its error cleared.
            var read = values.TryGetValue(watchable.Parameter, out var value);
            if (read)
                watchable.Value = new SimpleValue(value);
            watchable.ErrorMessage = read ? null : "not read";
        }
        // ReadOnce is set after every pass, even one where nothing was read, so Program's wait
        // ends on the first pass and not on the first successful one.
        ReadOnce.Set();
    }

    public void Write(IEnumerable<IWatchable> watchables)
    {
        var list = watchables.Cast<ParameterWatchable>().ToList();
        // The values go into the Parameter objects first, because WriteParameters takes the
        // parameters, not the watchables.
        foreach (var watchable in list)
            watchable.Parameter.Value = watchable.Value.ModelValue;
        communication.WriteParameters(list.Select(w => w.Parameter)).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Two instances are equal when they wrap the same communication object, since == on the
    /// interface compares references.
    /// </summary>
    public bool Equals(IWatchableCommunication other) => other is DeviceWatchableCommunication d && d.Communication == communication;

    public override bool Equals(object obj) => Equals(obj as IWatchableCommunication);

    public override int GetHashCode() => communication.GetHashCode();

    /// <summary>
    /// This private property lets Equals reach the other instance's communication.
    /// </summary>
    private IDeviceCommunication Communication => communication;
}
