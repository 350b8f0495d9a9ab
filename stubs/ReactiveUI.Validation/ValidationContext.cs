// Stand-in for ReactiveUI.Validation (not served here): holds the validation rules of one view
// model and the current error text of each validated property.
using System.Reactive.Disposables;

namespace ReactiveUI.Validation.Contexts;

public class ValidationContext : IDisposable
{
    private readonly Dictionary<string, string> _errors = new();
    private readonly CompositeDisposable _rules = new();

    /// <summary>Raised with the property name whenever a rule's result changes.</summary>
    public event Action<string>? ErrorsChanged;

    public bool IsValid => _errors.Count == 0;

    public IEnumerable<string> GetErrors(string? propertyName) =>
        string.IsNullOrEmpty(propertyName)
            ? _errors.Values.ToList()
            : _errors.TryGetValue(propertyName, out var error) ? [error] : [];

    internal void Add(string propertyName, IObservable<bool> isValid, string message) =>
        _rules.Add(isValid.Subscribe(valid => Set(propertyName, valid ? null : message)));

    private void Set(string propertyName, string? error)
    {
        _errors.TryGetValue(propertyName, out var old);
        if (error is null) _errors.Remove(propertyName);
        else _errors[propertyName] = error;
        if (old != error) ErrorsChanged?.Invoke(propertyName);
    }

    public void Dispose() => _rules.Dispose();
}
