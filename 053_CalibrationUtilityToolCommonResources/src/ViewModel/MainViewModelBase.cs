using CalibrationUtilityTool.CommonResources.CustomMessageBox;
using DevExpress.Mvvm;

namespace CalibrationUtilityTool.CommonResources.ViewModel
{
    /// <summary>
    /// Базовая модель главного представления модуля: the view registers its services in
    /// ServiceContainer and runs LoadedCommand when it is loaded, which calls OnLoaded.
    /// </summary>
    public abstract class MainViewModelBase : ISupportServices
    {
        private IServiceContainer _serviceContainer;

        protected MainViewModelBase()
        {
            LoadedCommand = new DelegateCommand(OnLoaded);
        }

        public IServiceContainer ServiceContainer => _serviceContainer ??= new DevExpress.Mvvm.ServiceContainer(this);

        public IDelegateCommand LoadedCommand { get; }

        protected INotificationService NotificationService => ServiceContainer.GetService<INotificationService>();

        protected ICustomMessageBoxService MessageBoxService => ServiceContainer.GetService<ICustomMessageBoxService>();

        protected IDispatcherService DispatcherService => ServiceContainer.GetService<IDispatcherService>();

        protected virtual void OnLoaded()
        {
        }
    }
}
