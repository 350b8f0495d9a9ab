// Stand-in for DevExpress.Mvvm.UI (not served), written from the callers: a view service placed in
// Interaction.Behaviors registers itself, under its x:Name, in the service container of the element's view model.
using System.Windows;
using System.Windows.Markup;
using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    [RuntimeNameProperty(nameof(Name))]
    public abstract class ServiceBase : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register(nameof(Name), typeof(string), typeof(ServiceBase), new PropertyMetadata(null));

        private ISupportServices _registeredIn;

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.DataContextChanged += OnDataContextChanged;
            Register(AssociatedObject.DataContext);
        }

        protected override void OnDetaching()
        {
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            Register(null);
            base.OnDetaching();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Register(e.NewValue);
        }

        private void Register(object dataContext)
        {
            _registeredIn?.ServiceContainer.UnregisterService(this);
            _registeredIn = dataContext as ISupportServices;
            _registeredIn?.ServiceContainer.RegisterService(Name, this);
        }
    }
}
