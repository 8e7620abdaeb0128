/*
 * A base view model that fills a bindable list from an asynchronous stream and keeps the list in
 * step with matching entity events. Each of the three Of overloads builds a ReactiveCommand. A run
 * of that command cancels any earlier run, clears Items and enumerates the source on the thread
 * pool, posting each item through App.Run to emit it and put it into the list. When the run ends
 * it sets UxState to Finished, Error or Void, re-subscribes to realtime notifications and
 * completes the observer. Assigning Command wires its results and errors to the main thread,
 * Refresh executes it, and a matching realtime event calls Refresh again, so the cancellation
 * source, the realtime subscription and Items are shared by every run.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using ReactiveUI;
using galneTra.Communication.Standard;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using System.Reactive;
using System.Reactive.Disposables;
using Disposable = galneTra.Platform.Standard.Constructs.Types.Disposable;

/// <summary>
/// A reactive list view model that exposes a flat observable collection
/// bound to a view, with built-in cancellation, disposal, and realtime refresh.
/// </summary>
public abstract class ReactiveListView<T, TPermission, TClient> : ReactiveModelView
    where T : Model
    where TPermission : Model, IPermission
    where TClient : ResilientHttpClient<TPermission>
{
    /// <summary>
    /// Flat collection bound to the view.
    /// </summary>
    public ObservableCollection<T> Items { get; set; } = [];

    /// <summary>
    /// Replaced at the start of every run; each run captures its token as ct, so starting a newer
    /// run makes the older run's loop and pending posts stop.
    /// </summary>
    private CancellationTokenSource? _executionCts;

    /// <summary>
    /// Backing field for Command; assign through the setter so the result and error subscriptions
    /// get wired.
    /// </summary>
    private protected ReactiveCommand<Unit, T>? _command;

    /// <summary>
    /// Starts empty and is replaced by SubscribeRealtime when each run ends.
    /// </summary>
    private Disposable _realtime = Disposable.Empty;

    /// <summary>
    /// Initialises read/write indicator properties.
    /// </summary>
    protected ReactiveListView()
    {
        // The permission lookups are deferred until first read, and Lazy keeps the result for the
        // lifetime of the view.
        _lazyCanWrite = new Lazy<bool>(() => App.Has<TPermission>(EntityAction.Write));

        _lazyCanRead = new Lazy<bool>(() => App.Has<TPermission>());

        // Any change that leaves the list non-empty, including each upsert during a run, marks the
        // view Finished; a Clear leaves UxState as it was because the count is then zero.
        Items.CollectionChanged += (_, _) =>
        {
            if (Items.Count > 0)
            {
                UxState = UxState.Finished;
            }
        };
    }

    /// <summary>
    /// Creates a command that yields each permission item as its reactive model.
    /// </summary>
    /// <param name="asyncEnumerable">Source of raw permissions.</param>
    /// <param name="onItem">
    /// Projection of each permission into its reactive <typeparamref name="T"/> model.
    /// </param>
    /// <param name="canExecute">Optional execution guard.</param>
    /// <param name="onCompleted">Optional callback on completion, including cancellation.</param>
    protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<TPermission>> asyncEnumerable, Func<TPermission, T> onItem, IObservable<bool>? canExecute = null, Action? onCompleted = null)
    {
        // Observable.Create runs its body once per subscription, so each execution of the command
        // starts a fresh run.
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(
            async (observer) =>
            {
                // Must precede reading _executionCts, whose null-forgiving access relies on the
                // new source just created here.
                CancelPreviousExecution();

                var ct = _executionCts!.Token;

                Items.Clear();

                // The source is enumerated off the calling thread; every touch of Items and of the
                // observer is posted back through App.Run.
                await Task.Run(async () =>
                {
                    try
                    {
                        await foreach (var value in asyncEnumerable().WithCancellation(ct))
                        {
                            // Checked per item so that a cancellation arriving between items stops
                            // reading before anything more is posted.
                            if (ct.IsCancellationRequested)
                            {
                                break;
                            }

                            // The post is not awaited, so reading can run ahead of the UI; the
                            // token is checked again inside because the post may run after a newer
                            // run has already cleared Items.
                            _ = App.Run(() =>
                            {
                                if (ct.IsCancellationRequested)
                                {
                                    return;
                                }

                                var model = MapPrivileges<TPermission, T>(onItem(value));

                                observer.OnNext(model);

                                Items.Upsert(model);
                            });
                        }

                        // A cancelled run leaves UxState to the run that replaced it.
                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        // Awaited, so Finished is set before the finally block posts its own work.
                        await App.Run(() => UxState = UxState.Finished);
                    }
                    catch (OperationCanceledException) when (ct.IsCancellationRequested)
                    {
                    }
                    catch (Exception exception)
                    {
                        // A TimeoutException keeps whatever had already loaded, while any other
                        // exception empties the list; OnError passes the failure on to the
                        // command, which reports it through ThrownExceptions.
                        _ = App.Run(() =>
                        {
                            if (exception is not TimeoutException)
                            {
                                Items.Clear();
                            }

                            UxState = UxState.Error;

                            ErrorText = exception.Message;

                            observer.OnError(exception);
                        });
                    }
                    finally
                    {
                        _ = App.Run(() =>
                        {
                            // Only a run that ended without cancellation and with an empty list is
                            // shown as Void.
                            if (!ct.IsCancellationRequested)
                            {
                                if (Items.Count == 0)
                                {
                                    UxState = UxState.Void;
                                }
                            }

                            // Runs whether the run finished, failed or was cancelled, so each
                            // finished run leaves one realtime subscription in place of the last.
                            SubscribeRealtime();

                            observer.OnCompleted();

                            onCompleted?.Invoke();
                        });
                    }
                }, ct).ConfigureAwait(false);
            }), canExecute);
    }

    /// <summary>
    /// Setting this drops every subscription in _subscribes, including those of runs started by
    /// Refresh, and then subscribes to the new command; the setter dereferences the value, so null
    /// is not expected.
    /// </summary>
    protected internal ReactiveCommand<Unit, T>? Command
    {
        get => _command;

        set
        {
            _subscribes.Clear();

            _command = value;

            // The result handler does nothing, because items are put into Items inside the run
            // itself.
            _command!.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(_ => { }).DisposeWith(_subscribes);

            // With a subscriber on ThrownExceptions, ReactiveCommand does not rethrow failures as
            // unhandled; they go to HandleListError on the main thread.
            _command.ThrownExceptions.ObserveOn(RxSchedulers.MainThreadScheduler).Subscribe(HandleListError).DisposeWith(_subscribes);
        }
    }

    /// <summary>
    /// Creates a command that yields huge amounts of data and disposes it after processing is done. Should be used for long data sets.
    /// </summary>
    /// <param name="asyncEnumerable">Source of items.</param>
    /// <param name="canExecute">Optional execution guard.</param>
    /// <param name="onItem">Optional per-item handler called on the UI thread in place of adding the item to <see cref="Items"/>.</param>
    /// <param name="onCompleted">Optional callback invoked on completion, including cancellation.</param>
    protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<T>> asyncEnumerable, IObservable<bool>? canExecute = null, Action<T>? onItem = null, Action? onCompleted = null)
    {
        // Here the items are already of type T, and a CountWaiter tracks posts not yet handled so
        // that Finished is reported only after all of them ran.
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(
            async (observer) =>
            {
                CancelPreviousExecution();

                var ct = _executionCts!.Token;

                Items.Clear();

                await Task.Run(async () =>
                {
                    // Increment comes before each post and Decrement sits in the post's finally,
                    // so the count is balanced even when a post returns early or onItem throws.
                    using var waiter = new CountWaiter(ct);

                    try
                    {
                        await Task.Yield();

                        await foreach (var item in asyncEnumerable().WithCancellation(ct))
                        {
                            if (ct.IsCancellationRequested)
                            {
                                break;
                            }

                            waiter.Increment();

                            App.Run(() =>
                            {
                                try
                                {
                                    if (ct.IsCancellationRequested)
                                    {
                                        return;
                                    }

                                    observer.OnNext(item);

                                    // When onItem is given, the caller decides where the item goes
                                    // and Items is left untouched, so such a run can end as Void
                                    // although items were delivered.
                                    if (onItem is null)
                                    {
                                        Items.Upsert(MapPrivileges(item));
                                    }
                                    else
                                    {
                                        onItem(item);
                                    }
                                }
                                finally
                                {
                                    waiter.Decrement();
                                }
                            });
                        }

                        // Example: with three items posted and one handled the count is two, and
                        // this await resumes only after both remaining posts have decremented it.
                        await waiter;

                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        await App.Run(() => UxState = UxState.Finished);
                    }
                    catch (OperationCanceledException) when (ct.IsCancellationRequested)
                    {
                    }
                    catch (Exception exception)
                    {
                        App.Run(() =>
                        {
                            if (exception is not TimeoutException)
                            {
                                Items.Clear();
                            }

                            UxState = UxState.Error;

                            ErrorText = exception.Message;

                            observer.OnError(exception);
                        });
                    }
                    finally
                    {
                        App.Run(() =>
                        {
                            if (!ct.IsCancellationRequested)
                            {
                                if (Items.Count == 0)
                                {
                                    UxState = UxState.Void;
                                }
                            }

                            SubscribeRealtime();

                            observer.OnCompleted();

                            onCompleted?.Invoke();
                        });
                    }
                }, ct).ConfigureAwait(false);
            }), canExecute);
    }

    /// <summary>
    /// Creates a command that projects every item of the source into a fresh model
    /// of type <typeparamref name="TModel"/> and emits those projections on the returned
    /// observable. The command's observable type is <typeparamref name="TModel"/>;
    /// <see cref="Items"/> still receives the underlying items for table display.
    /// </summary>
    /// <typeparam name="TModel">Target model produced by projection.</typeparam>
    /// <param name="asyncEnumerable">Source of items.</param>
    /// <param name="onItem">Projection applied to each consumed item.</param>
    /// <param name="canExecute">Optional execution guard.</param>
    /// <param name="onCompleted">Optional callback invoked on completion, including cancellation.</param>
    protected ReactiveCommand<Unit, TModel> Of<TModel>(Func<IAsyncEnumerable<T>> asyncEnumerable, Func<T, TModel> onItem, IObservable<bool>? canExecute = null, Action? onCompleted = null)
    {
        // Subscribers receive the projection of type TModel, while Items is filled with the source
        // items.
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<TModel>(
            async (observer) =>
            {
                CancelPreviousExecution();

                var ct = _executionCts!.Token;

                Items.Clear();

                await Task.Run(async () =>
                {
                    try
                    {
                        await Task.Yield();

                        await foreach (var value in asyncEnumerable().WithCancellation(ct))
                        {
                            if (ct.IsCancellationRequested)
                            {
                                break;
                            }

                            _ = App.Run(() =>
                            {
                                if (ct.IsCancellationRequested)
                                {
                                    return;
                                }

                                var model = onItem(value);

                                observer.OnNext(model);

                                // The unprojected value is upserted, so the list shows T even
                                // though the observer saw TModel.
                                Items.Upsert(MapPrivileges(value));
                            });
                        }

                        if (ct.IsCancellationRequested)
                        {
                            return;
                        }

                        await App.Run(() => UxState = UxState.Finished);
                    }
                    catch (OperationCanceledException) when (ct.IsCancellationRequested)
                    {
                    }
                    catch (Exception exception)
                    {
                        _ = App.Run(() =>
                        {
                            if (exception is not TimeoutException)
                            {
                                Items.Clear();
                            }

                            UxState = UxState.Error;

                            ErrorText = exception.Message;

                            observer.OnError(exception);
                        });
                    }
                    finally
                    {
                        _ = App.Run(() =>
                        {
                            if (!ct.IsCancellationRequested)
                            {
                                if (Items.Count == 0)
                                {
                                    UxState = UxState.Void;
                                }
                            }

                            SubscribeRealtime();

                            observer.OnCompleted();

                            onCompleted?.Invoke();
                        });
                    }
                }, ct).ConfigureAwait(false);
            }), canExecute);
    }

    /// <inheritdoc />
    public override void Refresh()
    {
        // Each call adds a subscription to _subscribes; it is removed when the run ends or when
        // Command is set again.
        IDisposable? subscription = null;

        // If the run completes during Subscribe, Finally fires while subscription is still null,
        // and the null check then skips the removal.
        subscription = Command!.Execute(Unit.Default)
            .Finally(() =>
            {
                if (subscription is not null)
                {
                    _subscribes.Remove(subscription);
                }
            })
            .Subscribe()
            .DisposeWith(_subscribes);
    }

    /// <summary>
    /// Cancels the current execution token.
    /// </summary>
    private void CancelPreviousExecution()
    {
        // The old run already holds its token, so cancelling before disposing still reaches its
        // loop and posts; on the first call _executionCts is null and only a new source is
        // created.
        _executionCts?.Cancel();
        _executionCts?.Dispose();
        _executionCts = new CancellationTokenSource();
    }

    private void SubscribeRealtime()
    {
        // The previous subscription is disposed before the new one is made, so repeated runs do
        // not stack handlers; the null-conditional covers the null assigned on the next line.
        _realtime?.Dispose();
        _realtime = null!;

        var entityKind = EntityKind.Of<TPermission>();

        // An event whose Entity equals the kind of TPermission calls Refresh on the UI thread,
        // which starts a new run that cancels any current one and re-subscribes when it ends.
        _realtime = App.On((arg) =>
        {
            return arg.Entity == entityKind;
        }, (_) => App.Run(Refresh));
    }

    /// <summary>
    /// A TimeoutException keeps loaded items and shows Finished without logging; any other
    /// exception clears the list, sets Error with its message and is logged.
    /// </summary>
    private void HandleListError(Exception exception)
    {
        if (exception is TimeoutException)
        {
            UxState = UxState.Finished;

            return;
        }

        Items.Clear();

        UxState = UxState.Error;

        ErrorText = exception.Message;

        WpfLogger.Log(exception);
    }

}
