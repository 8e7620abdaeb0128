// Stand-in for package ReactiveUI.WPF: the WPF platform registrations ReactiveUI looks up by the name
// ReactiveUI.Wpf.Registrations: RxApp.MainThreadScheduler runs work on the application's dispatcher, and dependency
// properties can be observed, so two-way Bind sees changes made in the view.
using System.ComponentModel;
using Expression = System.Linq.Expressions.Expression;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

namespace ReactiveUI.Wpf;

public class Registrations : IWantsToRegisterStuff
{
    public void Register(Action<Func<object>, Type> registerFunction)
    {
        registerFunction(() => new DependencyObjectObservableForProperty(), typeof(ICreatesObservableForProperty));
        RxApp.MainThreadScheduler = new DispatcherScheduler();
    }
}

internal sealed class DispatcherScheduler : LocalScheduler
{
    public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        => new SynchronizationContextScheduler(new DispatcherSynchronizationContext(Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher), false)
            .Schedule(state, dueTime, action);
}

public class DependencyObjectObservableForProperty : ICreatesObservableForProperty
{
    public int GetAffinityForObject(Type type, string propertyName, bool beforeChanged = false)
        => !beforeChanged && typeof(DependencyObject).IsAssignableFrom(type) && Find(type, propertyName) is not null ? 4 : 0;

    public IObservable<IObservedChange<object, object>> GetNotificationForProperty(object sender, Expression expression,
        string propertyName, bool beforeChanged = false, bool suppressWarnings = false)
    {
        var descriptor = DependencyPropertyDescriptor.FromProperty(Find(sender.GetType(), propertyName), sender.GetType());
        return Observable.Create<IObservedChange<object, object>>(observer =>
        {
            EventHandler handler = (_, _) => observer.OnNext(new ObservedChange<object, object>(sender, expression, default));
            descriptor.AddValueChanged(sender, handler);
            return Disposable.Create(() => descriptor.RemoveValueChanged(sender, handler));
        });
    }

    private static DependencyProperty Find(Type type, string propertyName)
        => type.GetField(propertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as DependencyProperty;
}
