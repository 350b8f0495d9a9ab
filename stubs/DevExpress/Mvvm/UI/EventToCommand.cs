// Stand-in for DevExpress.Mvvm.UI (not served), written from the callers: EventToCommand.
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Executes Command when the associated element raises the event named EventName, passing the
    /// event args when PassEventArgsToCommand is set.
    /// </summary>
    public class EventToCommand : Behavior<DependencyObject>
    {
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register(nameof(EventName), typeof(string), typeof(EventToCommand),
                new PropertyMetadata(null, (d, e) => ((EventToCommand)d).Resubscribe((string)e.OldValue)));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(EventToCommand), new PropertyMetadata(null));

        public static readonly DependencyProperty PassEventArgsToCommandProperty =
            DependencyProperty.Register(nameof(PassEventArgsToCommand), typeof(bool), typeof(EventToCommand), new PropertyMetadata(false));

        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public bool PassEventArgsToCommand
        {
            get => (bool)GetValue(PassEventArgsToCommandProperty);
            set => SetValue(PassEventArgsToCommandProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe(EventName);
        }

        protected override void OnDetaching()
        {
            Unsubscribe(EventName);
            base.OnDetaching();
        }

        private void Resubscribe(string oldEventName)
        {
            if (!IsAttached)
                return;
            Unsubscribe(oldEventName);
            Subscribe(EventName);
        }

        private void Subscribe(string eventName)
        {
            var eventInfo = string.IsNullOrEmpty(eventName) ? null : AssociatedObject.GetType().GetEvent(eventName);
            if (eventInfo == null)
                return;
            var method = typeof(EventToCommand).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic);
            _handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
            eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unsubscribe(string eventName)
        {
            if (_handler == null)
                return;
            AssociatedObject.GetType().GetEvent(eventName)?.RemoveEventHandler(AssociatedObject, _handler);
            _handler = null;
        }

        private void OnEvent(object sender, EventArgs e)
        {
            // When PassEventArgsToCommand is unset, the command always gets null. This stub has no
            // CommandParameter or EventArgsConverter, which the DevExpress EventToCommand offers.
            var parameter = PassEventArgsToCommand ? e : null;
            var command = Command;
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
