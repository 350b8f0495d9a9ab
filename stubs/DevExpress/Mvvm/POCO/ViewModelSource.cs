// Stand-in for DevExpress.Mvvm.POCO (not served), written from the callers: ViewModelSource creates POCO view models
// as Castle.Core class proxies.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Mvvm.POCO
{
    /// <summary>
    /// Creates a view model as a generated subclass: its virtual auto-properties raise
    /// PropertyChanged and call On&lt;Property&gt;Changed(), and it implements
    /// INotifyPropertyChanged, ISupportServices and ISupportParentViewModel.
    /// </summary>
    public static class ViewModelSource
    {
        public static T Create<T>() where T : class, new()
        {
            var constructor = typeof(T).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return (T)POCOProxyFactory.Create(typeof(T), constructor, Array.Empty<object>());
        }

        /// <summary>
        /// Takes the constructor and its arguments, and any member initialisers, from an expression
        /// such as <c>() =&gt; new Vm(a, b) { Prop = c }</c>.
        /// </summary>
        public static T Create<T>(Expression<Func<T>> constructorExpression) where T : class
        {
            var body = constructorExpression.Body;
            while (body is UnaryExpression unary && unary.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            var memberInit = body as MemberInitExpression;
            var newExpression = memberInit?.NewExpression ?? body as NewExpression
                ?? throw new ArgumentException("The expression must be a constructor call, e.g. () => new ViewModel(...)", nameof(constructorExpression));

            var arguments = newExpression.Arguments.Select(Evaluate).ToArray();
            var viewModel = POCOProxyFactory.Create(newExpression.Type, newExpression.Constructor, arguments);

            if (memberInit != null)
            {
                foreach (var binding in memberInit.Bindings)
                {
                    if (!(binding is MemberAssignment assignment))
                        throw new NotSupportedException("Only member assignments are supported in the initialiser: " + binding.Member.Name);
                    var value = Evaluate(assignment.Expression);
                    switch (assignment.Member)
                    {
                        case PropertyInfo property:
                            property.SetValue(viewModel, value);
                            break;
                        case FieldInfo field:
                            field.SetValue(viewModel, value);
                            break;
                    }
                }
            }

            return (T)viewModel;
        }

        private static object Evaluate(Expression expression)
        {
            if (expression is ConstantExpression constant)
                return constant.Value;
            return Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object))).Compile(preferInterpretation: true)();
        }
    }

    /// <summary>
    /// <c>ViewModelSource&lt;T&gt;.Create()</c>: the same as <c>ViewModelSource.Create&lt;T&gt;()</c>.
    /// </summary>
    public static class ViewModelSource<T> where T : class, new()
    {
        public static T Create() => ViewModelSource.Create<T>();
    }
}
