// Stand-in for DevExpress.Mvvm (not served), written from the callers: DelegateCommand, DelegateCommand<T>, AsyncCommand.
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace DevExpress.Mvvm
{
    /// <summary>
    /// A command whose CanExecute state can be re-queried on demand.
    /// </summary>
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Shared part of the commands: CanExecuteChanged either through WPF's CommandManager
    /// (re-queried on input) or through the command's own event.
    /// </summary>
    public abstract class CommandBase : IDelegateCommand
    {
        private readonly bool _useCommandManager;
        private EventHandler _canExecuteChanged;
        private int _commandManagerHandlers;

        protected CommandBase(bool? useCommandManager)
        {
            _useCommandManager = useCommandManager ?? true;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (_useCommandManager)
                {
                    _commandManagerHandlers++;
                    AddRequerySuggested(value);
                }
                else
                    _canExecuteChanged += value;
            }
            remove
            {
                if (_useCommandManager)
                {
                    _commandManagerHandlers--;
                    RemoveRequerySuggested(value);
                }
                else
                    _canExecuteChanged -= value;
            }
        }

        public abstract bool CanExecute(object parameter);

        public abstract void Execute(object parameter);

        /// <summary>
        /// With the command manager on, this stub invalidates only while a handler is subscribed
        /// through this command, whereas DevExpress invalidates on every call.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (!_useCommandManager)
                _canExecuteChanged?.Invoke(this, EventArgs.Empty);
            // CommandManager is WPF; it is only reached when a WPF element listens.
            else if (_commandManagerHandlers > 0)
                InvalidateRequerySuggested();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddRequerySuggested(EventHandler handler) => CommandManager.RequerySuggested += handler;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void RemoveRequerySuggested(EventHandler handler) => CommandManager.RequerySuggested -= handler;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvalidateRequerySuggested() => CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Command with a typed parameter; Execute does nothing while CanExecute is false.
    /// </summary>
    public class DelegateCommand<T> : CommandBase
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod = null, bool? useCommandManager = null)
            : base(useCommandManager)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
        }

        public override bool CanExecute(object parameter) => _canExecuteMethod == null || _canExecuteMethod(ConvertParameter(parameter));

        public override void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;
            _executeMethod(ConvertParameter(parameter));
        }

        private static T ConvertParameter(object parameter)
        {
            if (parameter == null)
                return default;
            if (parameter is T value)
                return value;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, parameter.ToString()) : Convert.ChangeType(parameter, type, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Command without a parameter.
    /// </summary>
    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, null)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod, bool? useCommandManager = null)
            : base(_ => executeMethod(), canExecuteMethod == null ? null : _ => canExecuteMethod(), useCommandManager)
        {
            if (executeMethod == null)
                throw new ArgumentNullException(nameof(executeMethod));
        }
    }

    /// <summary>
    /// Command that runs a task; unless multiple execution is allowed it cannot be executed again
    /// until the running task has finished.
    /// </summary>
    public class AsyncCommand : CommandBase
    {
        private readonly Func<Task> _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>
        /// This stub has no cancellation, unlike DevExpress's AsyncCommand, which also offers
        /// CancelCommand and IsCancellationRequested.
        /// </summary>
        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod = null, bool? useCommandManager = null)
            : this(executeMethod, canExecuteMethod, false, useCommandManager)
        {
        }

        public AsyncCommand(Func<Task> executeMethod, Func<bool> canExecuteMethod, bool allowMultipleExecution, bool? useCommandManager = null)
            : base(useCommandManager)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod;
            AllowMultipleExecution = allowMultipleExecution;
        }

        public bool AllowMultipleExecution { get; }

        public bool IsExecuting { get; private set; }

        public override bool CanExecute(object parameter)
        {
            if (IsExecuting && !AllowMultipleExecution)
                return false;
            return _canExecuteMethod == null || _canExecuteMethod();
        }

        public override async void Execute(object parameter)
        {
            if (!CanExecute(parameter))
                return;
            IsExecuting = true;
            RaiseCanExecuteChanged();
            try
            {
                await _executeMethod();
            }
            finally
            {
                IsExecuting = false;
                RaiseCanExecuteChanged();
            }
        }
    }
}
