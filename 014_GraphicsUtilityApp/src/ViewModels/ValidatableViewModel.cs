/*
 * Shared validation base that subclasses extend with field rules.
 */
using ReactiveUI;
using ReactiveUI.Validation.Abstractions;
using ReactiveUI.Validation.Helpers;

namespace GraphicsUtility.App.ViewModels;

public class ValidatableViewModel : ReactiveValidationObject
{

}
