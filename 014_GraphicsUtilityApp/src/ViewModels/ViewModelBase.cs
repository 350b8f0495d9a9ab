/*
 * Shared base that gives every view model ReactiveUI property change notification.
 */
using ReactiveUI;

namespace GraphicsUtility.App.ViewModels
{
    public class ViewModelBase : ReactiveObject { }
}
