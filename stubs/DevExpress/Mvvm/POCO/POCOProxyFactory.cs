// Stand-in for DevExpress.Mvvm.POCO (not served), written from the callers: the generated POCO subclass, built with
// Castle.Core DynamicProxy class proxies.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Castle.DynamicProxy;

namespace DevExpress.Mvvm.POCO
{
    internal static class POCOProxyFactory
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private static readonly ConcurrentDictionary<Type, Type> ProxyTypes = new ConcurrentDictionary<Type, Type>();

        public static object Create(Type type, ConstructorInfo constructor, object[] arguments)
        {
            if (constructor == null)
                throw new ArgumentException("No accessible constructor on " + type, nameof(constructor));
            var proxyType = ProxyTypes.GetOrAdd(type, BuildProxyType);
            var parameterTypes = constructor.GetParameters().Select(p => p.ParameterType).ToArray();
            // Castle's proxy constructors take the interceptors first, then the base constructor's parameters.
            var proxyConstructor = proxyType.GetConstructors().FirstOrDefault(c =>
            {
                var parameters = c.GetParameters();
                return parameters.Length == parameterTypes.Length + 1
                       && parameters[0].ParameterType == typeof(IInterceptor[])
                       && parameters.Skip(1).Select(p => p.ParameterType).SequenceEqual(parameterTypes);
            }) ?? throw new MissingMethodException(type.FullName, ".ctor");
            var proxyArguments = new object[arguments.Length + 1];
            proxyArguments[0] = new IInterceptor[] { new POCOInterceptor(type) };
            Array.Copy(arguments, 0, proxyArguments, 1, arguments.Length);
            try
            {
                return proxyConstructor.Invoke(proxyArguments);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// The proxy gets only the interfaces listed here and has no members beyond them.
        /// DevExpress POCO also generates a command property, such as SaveCommand, for each public
        /// method, such as Save(). This stub creates no commands.
        /// </summary>
        private static Type BuildProxyType(Type type)
        {
            var interfaces = new List<Type> { typeof(IPOCOViewModel) };
            if (!typeof(INotifyPropertyChanged).IsAssignableFrom(type))
                interfaces.Add(typeof(INotifyPropertyChanged));
            if (!typeof(ISupportServices).IsAssignableFrom(type))
                interfaces.Add(typeof(ISupportServices));
            if (!typeof(ISupportParentViewModel).IsAssignableFrom(type))
                interfaces.Add(typeof(ISupportParentViewModel));
            var options = new ProxyGenerationOptions(new POCOProxyGenerationHook());
            return Generator.ProxyBuilder.CreateClassProxyType(type, interfaces.ToArray(), options);
        }

        /// <summary>
        /// A bindable property: virtual, auto-implemented, public getter, public or protected setter.
        /// </summary>
        internal static PropertyInfo GetBindableProperty(MethodInfo setter)
        {
            // No BindableProperty attribute is read here. A virtual auto-property marked
            // [BindableProperty(false)] still raises PropertyChanged in this stub, while
            // DevExpress leaves such a property plain.
            if (!setter.IsSpecialName || !setter.Name.StartsWith("set_", StringComparison.Ordinal) || !setter.IsVirtual || setter.IsFinal
                || !(setter.IsPublic || setter.IsFamily || setter.IsFamilyOrAssembly))
                return null;
            var property = setter.DeclaringType?
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(p => p.SetMethod != null && p.SetMethod.MetadataToken == setter.MetadataToken && p.SetMethod.Module == setter.Module);
            if (property == null || property.GetIndexParameters().Length > 0 || property.GetMethod == null || !property.GetMethod.IsPublic)
                return null;
            return property.GetMethod.IsDefined(typeof(CompilerGeneratedAttribute), false) ? property : null;
        }
    }

    internal sealed class POCOProxyGenerationHook : IProxyGenerationHook
    {
        public bool ShouldInterceptMethod(Type type, MethodInfo methodInfo) =>
            methodInfo.DeclaringType != null && methodInfo.DeclaringType.IsInterface
            || POCOProxyFactory.GetBindableProperty(methodInfo) != null;

        public void NonProxyableMemberNotification(Type type, MemberInfo memberInfo)
        {
        }

        public void MethodsInspected()
        {
        }

        public override bool Equals(object obj) => obj is POCOProxyGenerationHook;

        public override int GetHashCode() => typeof(POCOProxyGenerationHook).GetHashCode();
    }

    /// <summary>
    /// One per view model: holds its PropertyChanged handlers, service container and parent, and
    /// runs the setters of bindable properties.
    /// </summary>
    internal sealed class POCOInterceptor : IInterceptor
    {
        private sealed class PropertyData
        {
            public PropertyInfo Property;
            public MethodInfo Changed;
        }

        private static readonly ConcurrentDictionary<(Type, MethodInfo), PropertyData> Properties = new ConcurrentDictionary<(Type, MethodInfo), PropertyData>();
        private static readonly ConcurrentDictionary<Type, Action<object, string>> OwnRaiseMethods = new ConcurrentDictionary<Type, Action<object, string>>();

        private readonly Type _type;
        private PropertyChangedEventHandler _propertyChanged;
        private IServiceContainer _serviceContainer;
        private object _parentViewModel;

        public POCOInterceptor(Type type)
        {
            _type = type;
        }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            var declaringType = method.DeclaringType;
            if (declaringType == typeof(INotifyPropertyChanged))
            {
                var handler = (PropertyChangedEventHandler)invocation.Arguments[0];
                if (method.Name.StartsWith("add_", StringComparison.Ordinal))
                    _propertyChanged += handler;
                else
                    _propertyChanged -= handler;
            }
            else if (declaringType == typeof(IPOCOViewModel))
                Raise(invocation.Proxy, (string)invocation.Arguments[0]);
            else if (declaringType == typeof(ISupportServices))
                invocation.ReturnValue = _serviceContainer ?? (_serviceContainer = new ServiceContainer(invocation.Proxy));
            else if (declaringType == typeof(ISupportParentViewModel))
            {
                if (method.Name.StartsWith("get_", StringComparison.Ordinal))
                    invocation.ReturnValue = _parentViewModel;
                else
                    _parentViewModel = invocation.Arguments[0];
            }
            else if (declaringType != null && declaringType.IsInterface)
                invocation.Proceed();
            else
                SetProperty(invocation);
        }

        /// <summary>
        /// Same value: nothing. Otherwise the value is stored, PropertyChanged is raised, then
        /// On&lt;Property&gt;Changed() or On&lt;Property&gt;Changed(oldValue) is called.
        /// </summary>
        private void SetProperty(IInvocation invocation)
        {
            var data = Properties.GetOrAdd((_type, invocation.Method), CreatePropertyData);
            var proxy = invocation.Proxy;
            var oldValue = data.Property.GetValue(proxy);
            var newValue = invocation.Arguments[0];
            if (Equals(oldValue, newValue))
                return;
            invocation.Proceed();
            Raise(proxy, data.Property.Name);
            if (data.Changed != null)
                data.Changed.Invoke(proxy, data.Changed.GetParameters().Length == 0 ? null : new[] { oldValue });
        }

        private static PropertyData CreatePropertyData((Type Type, MethodInfo Setter) key)
        {
            var property = POCOProxyFactory.GetBindableProperty(key.Setter);
            MethodInfo changed = null;
            // Only On<Property>Changed is looked for. DevExpress also calls an
            // On<Property>Changing method before the new value is stored, and this stub never
            // does.
            for (var type = key.Type; type != null && changed == null; type = type.BaseType)
            {
                changed = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == "On" + property.Name + "Changed"
                                         && (m.GetParameters().Length == 0
                                             || m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(property.PropertyType)));
            }
            return new PropertyData { Property = property, Changed = changed };
        }

        private void Raise(object proxy, string propertyName)
        {
            if (typeof(INotifyPropertyChanged).IsAssignableFrom(_type))
                OwnRaiseMethods.GetOrAdd(_type, FindOwnRaiseMethod)(proxy, propertyName);
            else
                _propertyChanged?.Invoke(proxy, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A class that implements INotifyPropertyChanged itself raises through its own
        /// RaisePropertyChanged(string) or OnPropertyChanged(string), or else its event's field.
        /// </summary>
        private static Action<object, string> FindOwnRaiseMethod(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var name in new[] { "RaisePropertyChanged", "OnPropertyChanged" })
            {
                var method = type.GetMethod(name, flags, null, new[] { typeof(string) }, null);
                if (method != null)
                    return (target, propertyName) => method.Invoke(target, new object[] { propertyName });
            }
            for (var t = type; t != null; t = t.BaseType)
            {
                var field = t.GetField(nameof(INotifyPropertyChanged.PropertyChanged), flags | BindingFlags.DeclaredOnly);
                if (field != null && typeof(PropertyChangedEventHandler).IsAssignableFrom(field.FieldType))
                    return (target, propertyName) => ((PropertyChangedEventHandler)field.GetValue(target))?.Invoke(target, new PropertyChangedEventArgs(propertyName));
            }
            throw new InvalidOperationException(type + " implements INotifyPropertyChanged without RaisePropertyChanged(string) or OnPropertyChanged(string).");
        }
    }
}
