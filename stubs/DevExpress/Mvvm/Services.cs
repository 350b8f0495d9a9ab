// Stand-in for DevExpress.Mvvm (not served), written from the callers: the service interfaces and the service container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// A view model that knows the view model it belongs to.
    /// </summary>
    public interface ISupportParentViewModel
    {
        object ParentViewModel { get; set; }
    }

    /// <summary>
    /// A view model that owns a service container (POCO view models get one).
    /// </summary>
    public interface ISupportServices
    {
        IServiceContainer ServiceContainer { get; }
    }

    public interface IServiceContainer
    {
        void RegisterService(string key, object service);
        void UnregisterService(object service);
        T GetService<T>(string key) where T : class;
        T GetService<T>() where T : class;
    }

    /// <summary>
    /// Services registered by key (views register theirs under their x:Name). A service not found
    /// locally is looked for in the parent view model's container.
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly object _owner;
        private readonly List<KeyValuePair<string, object>> _services = new List<KeyValuePair<string, object>>();

        public ServiceContainer(object owner)
        {
            _owner = owner;
        }

        public void RegisterService(string key, object service)
        {
            if (service == null)
                throw new ArgumentNullException(nameof(service));
            UnregisterService(service);
            _services.Add(new KeyValuePair<string, object>(key, service));
        }

        public void UnregisterService(object service)
        {
            _services.RemoveAll(s => ReferenceEquals(s.Value, service));
        }

        public T GetService<T>(string key) where T : class
        {
            var local = _services.LastOrDefault(s => s.Key == key && s.Value is T).Value as T;
            return local ?? ParentContainer?.GetService<T>(key);
        }

        public T GetService<T>() where T : class
        {
            // A service registered without a key is preferred, as with DevExpress.
            var local = (_services.LastOrDefault(s => string.IsNullOrEmpty(s.Key) && s.Value is T).Value
                         ?? _services.LastOrDefault(s => s.Value is T).Value) as T;
            return local ?? ParentContainer?.GetService<T>();
        }

        private IServiceContainer ParentContainer
        {
            get
            {
                var parent = (_owner as ISupportParentViewModel)?.ParentViewModel as ISupportServices;
                return parent == null || ReferenceEquals(parent, _owner) ? null : parent.ServiceContainer;
            }
        }
    }

    public interface IDispatcherService
    {
        void BeginInvoke(Action action);
    }

    public interface INotificationService
    {
    }

    public interface ICurrentWindowService
    {
        void Close();
    }

    public interface ICurrentDialogService
    {
    }

    public interface IDialogService
    {
        /// <summary>
        /// Shows the view model in a modal dialog with a button per command; returns the command
        /// chosen, or null when the dialog was closed otherwise.
        /// </summary>
        UICommand ShowDialog(IEnumerable<UICommand> dialogCommands, string title, object viewModel);
    }

    /// <summary>
    /// A dialog button.
    /// </summary>
    public class UICommand
    {
        public object Id { get; set; }
        public object Caption { get; set; }
        public ICommand Command { get; set; }
        public bool IsDefault { get; set; }
        public bool IsCancel { get; set; }
    }
}
