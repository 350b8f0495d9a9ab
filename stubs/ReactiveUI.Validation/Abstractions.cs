// Stand-in for ReactiveUI.Validation (not served here): the contract of a view model that owns a
// validation context.
using ReactiveUI.Validation.Contexts;

namespace ReactiveUI.Validation.Abstractions;

public interface IValidatableViewModel
{
    ValidationContext ValidationContext { get; }
}
