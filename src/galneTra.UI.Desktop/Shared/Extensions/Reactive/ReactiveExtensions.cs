/*
 * Turns property and collection change notifications into Rx observables and fills
 * ObservableCollections from async streams. Streams tied to a FrameworkElement are wrapped so they
 * complete and unsubscribe when that element raises Unloaded. The multi-property overloads combine
 * the single-property streams with CombineLatest. The Subscribe overloads capture the subscribing
 * thread's dispatcher and run callbacks there. The Populate helpers clear the target collection,
 * pass each streamed item to the observer and into the collection, then report Idle, Error or
 * Empty through caller-supplied callbacks and complete the observer.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Threading;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

public static class ReactiveExtensions
{

    /// <summary>
    /// Wraps an inner observable so that each subscription is also bound to the element's Unloaded
    /// event; each subscriber gets its own local handler.
    /// </summary>
    private class FrameworkElementObservable<TFrameworkElement, TProperty> : IObservable<TProperty> where TFrameworkElement : FrameworkElement
    {
        
        private readonly IObservable<TProperty> _observable;
        
        private readonly TFrameworkElement _element;

        public FrameworkElementObservable(
            IObservable<TProperty> observable, 
            TFrameworkElement element)
        {
            _observable = observable;
            _element = element;
        }

        public IDisposable Subscribe(IObserver<TProperty> observer)
        {
            // The inner subscription is made before Unloaded is hooked, so the handler always has
            // a live subscription to dispose.
            var subscription = _observable.Subscribe(observer);
            
            _element.Unloaded += OnUnloaded;
            
            // Disposing the returned handle detaches both the inner subscription and the handler,
            // so a disposed subscriber no longer reacts to Unloaded.
            return new Disposable(() =>
            {
                subscription.Dispose();
                _element.Unloaded -= OnUnloaded;
            });

            // OnCompleted is sent before the inner subscription is disposed, and the handler
            // removes itself, so a later unload does not complete the observer again; disposing
            // the returned handle afterwards repeats both steps.
            void OnUnloaded(object sender, RoutedEventArgs e)
            {
                observer.OnCompleted();
                subscription.Dispose();
                _element.Unloaded -= OnUnloaded;
            }
        }
    }
    
    public static IObservable<TProperty> OnChanged<TSource, TProperty>(this TSource source,
        Expression<Func<TSource, TProperty>> propertySelector) where TSource : FrameworkElement, INotifyPropertyChanged
    {
        // Only a direct member access such as x => x.Width passes; a body like x =>
        // (object)x.Width is a UnaryExpression and throws here.
        if (propertySelector.Body is not MemberExpression memberExpression)
        {
            throw new ArgumentException("Selector must be a property");
        }

        // The name filters PropertyChanged events, and the compiled getter reads the current value
        // after each matching event.
        var propertyName = memberExpression.Member.Name;
        var getter = propertySelector.Compile();

        // getter(source) inside StartWith is evaluated now, when OnChanged is called, so every
        // subscriber first gets the value read at that moment. Events whose PropertyName is null
        // or empty do not match the filter and emit nothing.
        return new FrameworkElementObservable<TSource, TProperty>
            (Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>
                    (handler => (_, e) => handler(e), handler => source.PropertyChanged += handler,
                        handler => source.PropertyChanged -= handler)
                .Where(e => e.PropertyName == propertyName)
                .Select(_ => getter(source))
                .StartWith(getter(source)), source);
    }
    
    /// <summary>
    /// Emits the raw PropertyName of every notification, null or empty included, with no initial
    /// value and no link to any element's lifetime.
    /// </summary>
    public static IObservable<string> OnAnyChanged(this INotifyPropertyChanged source)
    {
        return Observable.FromEvent<PropertyChangedEventHandler, PropertyChangedEventArgs>(
            handler => (_, e) => handler(e),
            handler => source.PropertyChanged += handler,
            handler => source.PropertyChanged -= handler)
            .Select(e => e.PropertyName);
    }
    
    public static IObservable<NotifyCollectionChangedEventArgs> OnCollectionChanged<T>(
        this FrameworkElement owner,
        ObservableCollection<T> collection)
    {
        // The leading Reset lets a subscriber rebuild from the whole collection before incremental
        // changes arrive; the stream ends on the owner's Unloaded, not on anything about the
        // collection.
        return new FrameworkElementObservable<FrameworkElement, NotifyCollectionChangedEventArgs>(
            Observable
                .FromEvent<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    handler => (_, e) => handler(e),
                    handler => collection.CollectionChanged += handler,
                    handler => collection.CollectionChanged -= handler)
                .StartWith(
                    new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset))
            ,
            owner);
    }
    
    public static IDisposable Subscribe<T>(this IObservable<T> observable, Action onNext)
    {
        // Captured at subscribe time, so onNext runs on the dispatcher of the subscribing thread;
        // CurrentDispatcher creates one for a thread that has none.
        var dispatcher = Dispatcher.CurrentDispatcher;

        return observable.Subscribe(_ =>
        {
            // On that thread onNext runs inline; from any other thread Invoke blocks the producer
            // until onNext has finished on the dispatcher. The emitted value itself is discarded.
            if (dispatcher.CheckAccess())
            {
                onNext();
            }
            else
            {
                dispatcher.Invoke(onNext);
            }
        });
    }
    
    public static IDisposable Subscribe<T>(this IObservable<T> observable, Func<Task> onNext)
    {
        // Same dispatcher capture as the Action overload, with the emitted value discarded.
        var dispatcher = Dispatcher.CurrentDispatcher;

        return observable.Subscribe(async _ =>
        {
            if (dispatcher.CheckAccess())
            {
                await onNext();
            }
            else
            {
                // Run whole on the dispatcher, so a fault surfaces there as in the branch above.
                await dispatcher.InvokeAsync(new Action(async () => await onNext())).Task;
            }
        });
    }

    /// <summary>
    /// CombineLatest emits only after every property stream has produced a value, which happens at
    /// once because each OnChanged starts with the current value; after that, any single change
    /// emits the whole tuple.
    /// </summary>
    public static IObservable<(T1, T2)> OnChanged<TSource, T1, T2>(
        this TSource source,
        Expression<Func<TSource, T1>> p1,
        Expression<Func<TSource, T2>> p2)
        where TSource : FrameworkElement, INotifyPropertyChanged => Observable.CombineLatest(
        source.OnChanged(p1),
        source.OnChanged(p2),
        (v1, v2) => (v1, v2));

    /// <summary>
    /// Same combination as the two-property overload, over three property streams.
    /// </summary>
    public static IObservable<(T1, T2, T3)> OnChanged<TSource, T1, T2, T3>(
        this TSource source,
        Expression<Func<TSource, T1>> p1,
        Expression<Func<TSource, T2>> p2,
        Expression<Func<TSource, T3>> p3)
        where TSource : FrameworkElement, INotifyPropertyChanged => Observable.CombineLatest(
        source.OnChanged(p1),
        source.OnChanged(p2),
        source.OnChanged(p3),
        (v1, v2, v3) => (v1, v2, v3));


    /// <summary>
    /// Same combination over four property streams.
    /// </summary>
    public static IObservable<(T1, T2, T3, T4)> OnChanged<TSource, T1, T2, T3, T4>(this TSource source,
        Expression<Func<TSource, T1>> p1, Expression<Func<TSource, T2>> p2, Expression<Func<TSource, T3>> p3,
        Expression<Func<TSource, T4>> p4) where TSource : FrameworkElement, INotifyPropertyChanged =>
        Observable.CombineLatest(source.OnChanged(p1), source.OnChanged(p2), source.OnChanged(p3),
            source.OnChanged(p4), (v1, v2, v3, v4) => (v1, v2, v3, v4));
    
    /// <summary>
    /// Same combination over five property streams.
    /// </summary>
    public static IObservable<(T1, T2, T3, T4, T5)> OnChanged<TSource, T1, T2, T3, T4, T5>(
        this TSource source,
        Expression<Func<TSource, T1>> p1,
        Expression<Func<TSource, T2>> p2,
        Expression<Func<TSource, T3>> p3,
        Expression<Func<TSource, T4>> p4,
        Expression<Func<TSource, T5>> p5)
        where TSource : FrameworkElement, INotifyPropertyChanged => Observable.CombineLatest(
        source.OnChanged(p1),
        source.OnChanged(p2),
        source.OnChanged(p3),
        source.OnChanged(p4),
        source.OnChanged(p5),
        (v1, v2, v3, v4, v5) => (v1, v2, v3, v4, v5));
}

internal static class CollectionOps
{
    /// <summary>
    /// Replaces the first item with the same Id in place, which raises a Replace change, or
    /// appends. Items with an empty Id are always appended and never merged. Example: [A(1), B(2)]
    /// upserting B'(2) gives [A(1), B'(2)].
    /// </summary>
    internal static void Upsert<TItem>(this ObservableCollection<TItem> items, TItem item) where TItem : Model
    {
        if (!item.Id.IsEmpty)
        {
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].Id != item.Id) continue;

                items[i] = item;
                
                return;
            }
        }

        items.Add(item);
    }

    /// <summary>
    /// Runs entirely on the caller's context with no cancellation; each item is mapped, sent to the
    /// observer and then upserted.
    /// </summary>
    internal static async Task PopulateInline<TSource, TResult>(Func<IAsyncEnumerable<TSource>> source,
        ObservableCollection<TResult> items,
        Func<TSource, TResult> mapItem,
        IObserver<TResult> observer,
        Action<UxState> setUxState,
        Action<string> setErrorText,
        Action? onCompleted) where TResult : Model
    {
        var anyItem = false;
        
        try
        {
            items.Clear();
            
            await foreach (var item in source())
            {
                var result = mapItem(item);
                observer.OnNext(result);
                anyItem = true;
                Upsert(items, result);
            }
            
            setUxState(UxState.Idle);
        }
        catch (Exception ex)
        {
            // A TimeoutException keeps the items already loaded; any other error clears them
            // before Error is reported and the observer is faulted.
            if (ex is not TimeoutException)
                items.Clear();
            setUxState(UxState.Error);
            setErrorText(ex.Message);
            observer.OnError(ex);
        }
        finally
        {
            // When no item was mapped, Empty is set after Idle or Error, so it is the final state.
            if (!anyItem)
            {
                setUxState(UxState.Empty);
            }
            observer.OnCompleted();
            onCompleted?.Invoke();
        }
    }
    
    /// <summary>
    /// Reads the stream inside Task.Run and hands each item to App.Run without awaiting it, so
    /// reading continues while earlier items are still being applied.
    /// </summary>
    internal static async Task PopulateOnBackground<TSource, TResult>(Func<IAsyncEnumerable<TSource>> source,
        ObservableCollection<TResult> items,
        Func<TSource, TResult> mapItem,
        IObserver<TResult> observer,
        Action<UxState> setUxState,
        Action<string> setErrorText,
        Action? onCompleted,
        CancellationToken ct) where TResult : Model
    {
        var failed = false;
        // Cleared on the calling thread before the background task starts.
        items.Clear();
        
        await Task.Run(async () =>
        {
            using var waiter = new CountWaiter(ct);
            try
            {
                await Task.Yield();

                await foreach (var item in source().WithCancellation(ct))
                {
                    if (ct.IsCancellationRequested) break;
                    
                    // Counted before the hand-off; the Decrement in the finally keeps the count
                    // balanced when mapping or Upsert throws, or when cancellation skips the item.
                    waiter.Increment();
                    
                    App.Run(() =>
                    {
                        try
                        {
                            if (ct.IsCancellationRequested) return;
                            
                            var result = mapItem(item);
                            observer.OnNext(result);
                            Upsert(items, result);
                        }
                        finally
                        {
                            waiter.Decrement();
                        }
                    });
                }

                // Awaited before Idle is set, so the counted per-item work is waited on first.
                await waiter;
                
                // A cancelled run sets no Idle; the finally below still completes the observer.
                if (ct.IsCancellationRequested) return;
                
                await App.Run(() =>
                {
                    setUxState(UxState.Idle);
                });
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                // bail
            }
            catch (Exception ex)
            {
                // Error reporting goes through App.Run like item work; failed is captured by the
                // finally's callback so that Empty is not set after an error.
                App.Run(() =>
                {
                    if (ex is not TimeoutException)
                        items.Clear();
                    setUxState(UxState.Error);
                    setErrorText(ex.Message);
                    observer.OnError(ex);
                });
                failed = true;
            }
            finally
            {
                App.Run(() =>
                {
                    // Empty is set only when the collection is still empty and the run neither
                    // failed nor was cancelled.
                    if (items.Count == 0 && !failed && !ct.IsCancellationRequested)
                    {
                        setUxState(UxState.Empty);
                    }
                    observer.OnCompleted();
                    onCompleted?.Invoke();
                });
            }
        }, ct).ConfigureAwait(false);
    }
    
    /// <summary>
    /// Same flow as PopulateOnBackground, but items are neither mapped nor upserted here. Each item
    /// is passed to the observer and to onItem, so the Empty check sees a non-zero count only if
    /// onItem or other code adds to items.
    /// </summary>
    internal static async Task PopulateOnBackgroundWithAction<T>(Func<IAsyncEnumerable<T>> source,
        ObservableCollection<T> items, 
        Action<T> onItem, 
        IObserver<T> observer, 
        Action<UxState> setUxState, 
        Action<string> setErrorText,
        Action? onCompleted,
        CancellationToken ct) where T : Model
    {
        var failed = false;
        items.Clear();
        
        await Task.Run(async () =>
        {
            using var waiter = new CountWaiter(ct);
            try
            {
                await Task.Yield();

                await foreach (var item in source().WithCancellation(ct))
                {
                    if (ct.IsCancellationRequested) break;
                    
                    waiter.Increment();
                    
                    App.Run(() =>
                    {
                        try
                        {
                            if (ct.IsCancellationRequested) return;
                            
                            observer.OnNext(item);
                            onItem(item);
                        }
                        finally
                        {
                            waiter.Decrement();
                        }
                    });
                }

                await waiter;
                
                if (ct.IsCancellationRequested) return;
                
                await App.Run(() =>
                {
                    setUxState(UxState.Idle);
                });
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested)
            {
                // bail
            }
            catch (Exception ex)
            {
                App.Run(() =>
                {
                    // A TimeoutException keeps the items already loaded; any other error clears
                    // them before Error is reported.
                    if (ex is not TimeoutException)
                        items.Clear();
                    setUxState(UxState.Error);
                    setErrorText(ex.Message);
                    observer.OnError(ex);
                });
                failed = true;
            }
            finally
            {
                App.Run(() =>
                {
                    // Empty is set only when the collection is still empty and the run neither
                    // failed nor was cancelled.
                    if (items.Count == 0 && !failed && !ct.IsCancellationRequested)
                    {
                        setUxState(UxState.Empty);
                    }
                    observer.OnCompleted();
                    onCompleted?.Invoke();
                });
            }
        }, ct).ConfigureAwait(false);
    }
}
