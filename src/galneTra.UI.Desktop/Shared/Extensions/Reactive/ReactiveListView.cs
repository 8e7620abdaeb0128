using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using ReactiveUI;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Academics.WPF.Shared.Logging;
using System.Reactive.Disposables;
using Disposable = galneTra.Platform.Standard.Constructs.Types.Disposable;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

/// <summary>
/// Provides a reactive list view model abstract class that handles loading and subscribing to a collection of items, with built-in
/// support for commands, state changes, and error handling. The class exposes an <see cref="System.Collections.ObjectModel.ObservableCollection{T}"/> of items and binds the actions (e.g. refresh, fetch, etc) to
/// the specified <see cref="ReactiveUI.ReactiveCommand{TResult}"/> for commands to be executed with optional onItem, onCompleted actions, or complex types to represent a view of the item.
/// </summary>
public abstract class ReactiveListView<T, TClient>: ReactiveModelView<T> where T : Model where TClient : ResilientHttpClient<T>
{
    /// <summary>
    /// Set through the Command property so its result and error subscriptions are rebuilt;
    /// assigning this field directly leaves them unattached.
    /// </summary>
    private protected ReactiveUI.ReactiveCommand<Unit, T> _command;

    /// <summary>
    /// Replaced on every execution, so a load only ever sees the token of its own run and older
    /// runs stop as soon as a newer one starts.
    /// </summary>
    private CancellationTokenSource _executionCts;

    private Disposable _realtime = Disposable.Empty;

    public ObservableCollection<T> Items { get; set; } = [];

    protected ReactiveListView()
    {
        _lazyCanWrite = new(() => App.Has<T>(EntityAction.Write));
        _lazyCanRead = new(() => App.Has<T>(EntityAction.Read));

        // Only moves to Result when items exist; NoResult and Exception are left to the loaders
        // and error handler, so clearing the list never resets the state by itself.
        Items.CollectionChanged += (_, _) =>
        {
            if (Items.Count > 0)
            {
                UxState = UxState.Result;
            }
        };
    }

    /// <summary>
    /// Gets or sets the command to be executed for the sequential execution of each <see cref="T"/> item returned by the asynchronous operation.
    /// </summary>
    protected internal ReactiveUI.ReactiveCommand<Unit, T> Command
    {
        get => _command;

        set
        {
            // Drops the subscriptions of the previous command before wiring the new one, so errors
            // from a replaced command are no longer handled here.
            _subscribes.Clear();

            _command = value;

            // An empty subscription keeps the command's result stream observed on the UI thread;
            // items reach the list through the loaders, not through this handler.
            _command.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(_ => { }).DisposeWith(_subscribes);

            _command.ThrownExceptions.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(HandleListError).DisposeWith(_subscribes);
        }
    }

    /// <summary>
    /// Attempts to pull all data one record at a time and persists the data in memory on a background thread to be mapped by the UX.
    /// </summary>
    protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<T>> asyncEnumerable, IObservable<bool> canExecute = null, Action<T> onItem = null, Action onCompleted = null)
    {
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(async observer =>
        {
            // Cancelling before reading the token means a second Execute stops the first load
            // rather than letting both write into Items.
            CancelPreviousExecution();

            var ct = _executionCts.Token;

            if (onItem is not null)
            {
                await CollectionOps.PopulateOnBackgroundWithAction(
                    source: asyncEnumerable,
                    items: Items,
                    onItem: onItem,
                    observer: observer,
                    setUxState: state => UxState = state,
                    setErrorText: err => ErrorText = err,
                    onCompleted: () =>
                    {
                        SubscribeRealtime();
                        onCompleted?.Invoke();
                    },
                    ct: ct);

                return;
            }

            await CollectionOps.PopulateOnBackground(
                source: asyncEnumerable,
                items: Items,
                mapItem: item => MapPrivileges(item),
                observer: observer,
                setUxState: state => UxState = state,
                setErrorText: err => ErrorText = err,
                onCompleted: () =>
                {
                    SubscribeRealtime();
                    onCompleted?.Invoke();
                },
                ct: ct);

        }), canExecute);
    }

    /// <summary>
    /// Attempts to pull all data one record at a time and persists the data in memory on a background thread to be mapped by the UX.
    /// </summary>
    protected ReactiveCommand<Unit, TModel> Of<TModel>(Func<IAsyncEnumerable<T>> asyncEnumerable, Func<T, TModel> onItem, IObservable<bool> canExecute = null, Action onCompleted = null)
    {
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<TModel>(async observer =>
        {
            CancelPreviousExecution();

            var ct = _executionCts.Token;

            // Clears on the calling thread before the background work starts, so a new run never
            // appends to the previous results.
            Items.Clear();

            await Task.Run(async () =>
            {
                // Forces the rest of the work off the starting context even if the enumerator
                // completes synchronously.
                await Task.Yield();

                var failed = false;

                try
                {
                    await foreach (var value in asyncEnumerable().WithCancellation(ct))
                    {
                        if (ct.IsCancellationRequested)
                        {
                            break;
                        }

                        App.Run(() =>
                        {
                            // Checked again inside the UI dispatch because cancellation can arrive
                            // between queuing and running, which would otherwise leak an item from
                            // a stale load.
                            if (ct.IsCancellationRequested)
                            {
                                return;
                            }

                            var projected = onItem(value);

                            observer.OnNext(projected);

                            // Items receive the privilege-mapped model while observers receive the
                            // projection, so the two can differ in type and content.
                            CollectionOps.Upsert(Items, MapPrivileges(value));
                        });
                    }

                    // A cancelled run leaves the UX state to the run that replaced it.
                    if (ct.IsCancellationRequested)
                        return;

                    await App.Run(() => UxState = UxState.Result);
                }
                catch (OperationCanceledException) when (ct.IsCancellationRequested)
                {
                }
                catch (Exception exception)
                {
                    failed = true;

                    App.Run(() =>
                    {
                        if (exception is not TimeoutException)
                        {
                            Items.Clear();
                        }

                        UxState = UxState.Exception;
                        ErrorText = exception.Message;

                        observer.OnError(exception);
                    });
                }
                finally
                {
                    App.Run(() =>
                    {
                        // Empty only counts as NoResult when the run finished on its own without
                        // error; a cancelled run with no items does not overwrite the newer run's state.
                        if (Items.Count == 0 && !ct.IsCancellationRequested && !failed)
                        {
                            UxState = UxState.NoResult;
                        }

                        // Runs after success, error or cancellation alike, so the realtime feed is
                        // reattached to Items at the end of every load.
                        SubscribeRealtime();

                        observer.OnCompleted();

                        onCompleted?.Invoke();
                    });
                }

            }, ct).ConfigureAwait(false);

        }), canExecute);
    }

    public override void Refresh()
    {
        // The run's subscription is removed from _subscribes when it ends.
        IDisposable? subscription = null;

        subscription = Command.Execute()
            .Finally(() =>
            {
                if (subscription is not null)
                {
                    _subscribes.Remove(subscription);
                }
            })
            .Subscribe(_ => { }, _ => { }).DisposeWith(_subscribes);
    }

    /// <summary>
    /// A lifecycle cancellation operation that cancels the previous execution if there is one and whenever a new one comes into focus.
    /// </summary>
    private void CancelPreviousExecution()
    {
        _executionCts?.Cancel();
        _executionCts?.Dispose();
        _executionCts = new CancellationTokenSource();
    }

    /// <summary>
    /// Attaches a realtime subscription to the underlying HTTP client so the Items collection stays in sync with database changes.
    /// Disposes any previous subscription first.
    /// </summary>
    private void SubscribeRealtime()
    {
        // Any previous realtime feed is disposed first, so repeated loads keep at most one live
        // subscription per list.
        if (_realtime is not null)
        {
            _realtime.Dispose();
            _realtime = null;
        }

        _realtime = App.Subscribe<T, TClient>(Items);
    }

    /// <summary>
    /// Handles an exception thrown from the reactive APIs initialized here.
    /// </summary>
    private void HandleListError(Exception exception)
    {
        // A timeout keeps the items already streamed and shows them as a result instead of
        // clearing the list to an error.
        if (exception is TimeoutException)
        {
            UxState = UxState.Result;
            return;
        }

        Items.Clear();

        UxState = UxState.Exception;
        ErrorText = exception.Message;

        exception.Log();
    }
}
