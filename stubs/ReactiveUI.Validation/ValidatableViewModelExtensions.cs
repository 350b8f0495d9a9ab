// Stand-in for ReactiveUI.Validation (not served here): binds a rule, an observable of "is valid",
// to a property of the view model, with the message shown while it is false.
using System.Linq.Expressions;
using ReactiveUI.Validation.Abstractions;

namespace ReactiveUI.Validation.Extensions;

public static class ValidatableViewModelExtensions
{
    public static void ValidationRule<TViewModel, TViewModelProp>(
        this TViewModel viewModel,
        Expression<Func<TViewModel, TViewModelProp>> viewModelProperty,
        IObservable<bool> viewModelObservable,
        string message)
        where TViewModel : IReactiveObject, IValidatableViewModel
    {
        var propertyName = ((MemberExpression)viewModelProperty.Body).Member.Name;
        viewModel.ValidationContext.Add(propertyName, viewModelObservable, message);
    }
}
