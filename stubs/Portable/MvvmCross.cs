// Stand-in for MvvmCross core (not served here): the IoC container, the application with its
// CreatableTypes registration and app start, view models, value converters (with the Color
// plugin's), Preserve, MvxValueEventArgs and the Raise extensions. Called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using MvvmCross.IoC;

namespace MvvmCross
{
    /// <summary>
    /// Activator.CreateInstance builds the type only through its parameterless constructor and
    /// fills nothing from the container, unlike MvvmCross, whose lazy singletons resolve
    /// constructor parameters through IoC. One Lazy per type means every interface of that type
    /// resolves to the same instance.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; } = new MvxIoCProvider();
    }
}

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterSingleton(Type serviceType, Func<object> factory);
        bool TryResolve(Type serviceType, out object resolved);
    }

    /// <summary>Maps a service type to a lazily built instance, created on the first resolve.</summary>
    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Lazy<object>> _singletons = new Dictionary<Type, Lazy<object>>();

        public void RegisterSingleton(Type serviceType, Func<object> factory)
        {
            lock (_singletons) _singletons[serviceType] = new Lazy<object>(factory);
        }

        public bool TryResolve(Type serviceType, out object resolved)
        {
            Lazy<object> lazy;
            lock (_singletons) _singletons.TryGetValue(serviceType, out lazy);
            resolved = lazy?.Value;
            return lazy != null;
        }
    }

    public class ServiceTypeAndImplementationTypePair
    {
        public ServiceTypeAndImplementationTypePair(List<Type> serviceTypes, Type implementationType)
        {
            ServiceTypes = serviceTypes;
            ImplementationType = implementationType;
        }

        public List<Type> ServiceTypes { get; }
        public Type ImplementationType { get; }
    }

    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string suffix)
            => types.Where(t => t.Name.EndsWith(suffix, StringComparison.Ordinal));

        public static IEnumerable<ServiceTypeAndImplementationTypePair> AsInterfaces(this IEnumerable<Type> types)
            => types.Select(t => new ServiceTypeAndImplementationTypePair(t.GetInterfaces().ToList(), t));

        public static void RegisterAsLazySingleton(this IEnumerable<ServiceTypeAndImplementationTypePair> pairs)
        {
            foreach (var pair in pairs)
            {
                var instance = new Lazy<object>(() => Activator.CreateInstance(pair.ImplementationType));
                foreach (var serviceType in pair.ServiceTypes)
                    Mvx.IoCProvider.RegisterSingleton(serviceType, () => instance.Value);
            }
        }
    }
}

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>What the app opens first: the view model type given to RegisterAppStart.</summary>
    public interface IMvxAppStart
    {
        Type ViewModelType { get; }
    }

    public class MvxAppStart<TViewModel> : IMvxAppStart
    {
        public Type ViewModelType => typeof(TViewModel);
    }

    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        /// <summary>The concrete, public, constructible types of the application's assembly.</summary>
        protected IEnumerable<Type> CreatableTypes()
            => GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);

        protected void RegisterAppStart<TViewModel>() where TViewModel : MvxViewModel
            => Mvx.IoCProvider.RegisterSingleton(typeof(IMvxAppStart), () => new MvxAppStart<TViewModel>());
    }

    public abstract class MvxViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }
}

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((TFrom)value, targetType, parameter, culture);

        protected virtual object Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException();
    }
}

namespace MvvmCross.Plugin.Color
{
    /// <summary>Converts to a System.Drawing.Color, which the platform turns into its own colour.</summary>
    public abstract class MvxColorValueConverter<T> : MvvmCross.Converters.IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert((T)value, parameter, culture);

        protected abstract System.Drawing.Color Convert(T value, object parameter, CultureInfo culture);
    }
}

namespace MvvmCross.Base
{
    public class MvxValueEventArgs<T> : EventArgs
    {
        public MvxValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }

    public interface IMvxDisposeSource
    {
        event EventHandler DisposeCalled;
    }

    public static class MvxDelegateExtensions
    {
        public static void Raise(this EventHandler eventHandler, object sender)
            => eventHandler?.Invoke(sender, EventArgs.Empty);

        public static void Raise<T>(this EventHandler<MvxValueEventArgs<T>> eventHandler, object sender, T value)
            => eventHandler?.Invoke(sender, new MvxValueEventArgs<T>(value));
    }
}
