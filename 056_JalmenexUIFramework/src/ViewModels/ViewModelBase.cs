using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Jalmenex.UI.Framework.ViewModels
{
    /// <summary>
    /// Базовая модель представления: уведомление об изменении свойства, заданного выражением.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Уведомляет об изменении свойства, например OnPropertyChanged(() => Name).
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
