// Stand-in for ReactiveUI.Validation (not served here): a ReactiveObject whose validation rules
// are reported to bindings through INotifyDataErrorInfo.
using System.Collections;
using System.ComponentModel;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Contexts;

namespace ReactiveUI.Validation.Helpers;

public abstract class ReactiveValidationObject : ReactiveObject, IValidatableViewModel, INotifyDataErrorInfo
{
    protected ReactiveValidationObject()
    {
        ValidationContext.ErrorsChanged += name =>
        {
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
            this.RaisePropertyChanged(nameof(HasErrors));
        };
    }

    public ValidationContext ValidationContext { get; } = new();

    public bool HasErrors => !ValidationContext.IsValid;

    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

    public IEnumerable GetErrors(string? propertyName) => ValidationContext.GetErrors(propertyName);
}
