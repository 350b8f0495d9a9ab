// Stand-in for DevExpress.Mvvm.POCO (not served), written from the callers: RaisePropertyChanged,
// RaisePropertiesChanged and GetService on POCO view models.
using System;
using System.Linq.Expressions;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Implemented by the view models that ViewModelSource creates.
    /// </summary>
    public interface IPOCOViewModel
    {
        void RaisePropertyChanged(string propertyName);
    }

    public static class POCOViewModelExtensions
    {
        public static void RaisePropertyChanged<T, TProperty>(this T viewModel, Expression<Func<T, TProperty>> propertyExpression)
        {
            GetPOCOViewModel(viewModel).RaisePropertyChanged(GetPropertyName(propertyExpression));
        }

        /// <summary>
        /// Raises PropertyChanged with an empty name: every property changed.
        /// </summary>
        public static void RaisePropertiesChanged<T>(this T viewModel)
        {
            GetPOCOViewModel(viewModel).RaisePropertyChanged(string.Empty);
        }

        public static TService GetService<TService>(this object viewModel) where TService : class
        {
            return GetServiceContainer(viewModel).GetService<TService>();
        }

        public static TService GetService<TService>(this object viewModel, string key) where TService : class
        {
            return GetServiceContainer(viewModel).GetService<TService>(key);
        }

        private static IServiceContainer GetServiceContainer(object viewModel)
        {
            if (viewModel is ISupportServices supportServices)
                return supportServices.ServiceContainer;
            throw new InvalidOperationException("The object is not a view model created by ViewModelSource (ISupportServices): " + viewModel?.GetType());
        }

        private static IPOCOViewModel GetPOCOViewModel<T>(T viewModel)
        {
            if (viewModel is IPOCOViewModel poco)
                return poco;
            throw new InvalidOperationException("The object is not a view model created by ViewModelSource: " + viewModel?.GetType());
        }

        private static string GetPropertyName(LambdaExpression expression)
        {
            var body = expression.Body;
            while (body is UnaryExpression unary)
                body = unary.Operand;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must name a property, e.g. x => x.Property", nameof(expression));
        }
    }
}
