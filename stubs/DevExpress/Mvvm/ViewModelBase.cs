// Stand-in for DevExpress.Mvvm (not served), written from the callers: ViewModelBase, for view-model bases that reach
// their services through ServiceContainer.
using System.ComponentModel;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// A view model with change notification, a parent view model and its own service container.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, ISupportParentViewModel, ISupportServices
    {
        private IServiceContainer _serviceContainer;

        public event PropertyChangedEventHandler PropertyChanged;

        public object ParentViewModel { get; set; }

        IServiceContainer ISupportServices.ServiceContainer => ServiceContainer;

        protected IServiceContainer ServiceContainer => _serviceContainer ?? (_serviceContainer = new ServiceContainer(this));

        protected T GetService<T>() where T : class => ServiceContainer.GetService<T>();

        protected T GetService<T>(string key) where T : class => ServiceContainer.GetService<T>(key);

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
