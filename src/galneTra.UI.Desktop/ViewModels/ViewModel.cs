/*
 * A base screen that fills the observable Items collection from an asynchronous stream through a
 * ReactiveCommand, stamps each record with read and write rights and moves UxState between
 * Content, Empty and Failed. A subclass builds the command with one of the Of overloads and
 * assigns it to Command, whose setter subscribes to results and errors and prepares Cleanup.
 * Refresh then runs that command. Command must be set before Refresh is called, and the lazy
 * rights fields must be set before any record is stamped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.WPF.Shared.Logging;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.ViewModels;

[ObservableObject]
public abstract partial class ViewModel<T> : ReactiveUserControl<ViewModel<T>>, IRefresh
    where T : class, IHaveId<Id>, IPermission
    {
    /// <summary>
    /// Each assignment stores the command, keeps a subscription on its results, sends its
    /// ThrownExceptions to handleException on the main thread and replaces Cleanup.
    /// </summary>
    protected internal ReactiveCommand<Unit, T> Command
        {
        get => _command;
        set
            {
            _command = value;

            _command
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ =>
                    {
                    //I have to keep it alive
                    });

            // ReactiveUI rethrows a command's errors through its default exception handler when
            // nothing subscribes to ThrownExceptions, so this subscription is what keeps failures
            // on this screen.
            _command.ThrownExceptions
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(exception =>
                    {
                    handleException(exception);
                    });

            // Command and Items are read when Cleanup is disposed, not when it is created, so the
            // disposable records present at that moment are the ones disposed.
            Cleanup = Disposable.Create(() =>
                    {
                    Command.Dispose();
                    foreach (var item in Items)
                        if (item is IDisposable disposable)
                            disposable.Dispose();
                    });


            // A timeout keeps the current records and shows them. Any other error clears the list,
            // shows the exception message in the Failed state and logs it.
            void handleException(Exception exception)
                {
                //here we check if the event is a timeout exception. if so, we don't display it.
                if (exception is TimeoutException)
                    {
                    UxState = UxState.Content;
                    return;
                    }

                //Assume FailedToLoad
                Items.Clear();
                UxState = UxState.Failed;
                ErrorText = exception.Message;

                exception.Log();
                }
            }
        }
    public ObservableCollection<T> Items { get; set; } = new ObservableCollection<T>();

    [ObservableProperty]
    UxState uxState;
    [ObservableProperty]
    string title;

    [ObservableProperty]
    string subTitle;

    [ObservableProperty]
    string errorText;
    [ObservableProperty]
    string noConnectionText;
    [ObservableProperty]
    string unauthorizedText;
    [ObservableProperty]
    string titleText;

    [ObservableProperty]
    string descriptionText;

    [ObservableProperty]
    string actionText;

    [ObservableProperty]
    object icon;

    /// <summary>
    /// Stays null until Command is first assigned.
    /// </summary>
    protected IDisposable Cleanup = null;

    private protected ReactiveCommand<Unit, T> _command;
    /// <summary>
    /// Nothing in this class assigns these. They must be set before CanWrite, CanRead or the
    /// one-argument MapPrivileges is used, or reading Value fails.
    /// </summary>
    private protected Lazy<bool> _lazyCanWrite; 
    private protected Lazy<bool> _lazyCanRead; 

    public ViewModel()
        {        
        // Both the binding context and the ReactiveUI view model point at the control itself, so
        // XAML bindings resolve against its own properties.
        this.DataContext = ViewModel = this;
        TitleText = Lang.It_s_a_bit_empty_here___;
        DescriptionText = string.Empty;
        ErrorText = Lang.ErrorSmile;
        NoConnectionText = Lang.ReactiveModel_There_is_no_connection_to_the_server;
        UnauthorizedText = Lang.ReactiveModel_You_are_not_authorized_to_access_this_resource;
        }


    public virtual void Refresh()
        {
        // Execute returns an observable that only runs the command once subscribed. Results also
        // reach the subscription made in the Command setter.
        _command.Execute(Unit.Default)
            .SubscribeOn(RxApp.MainThreadScheduler)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(_ => { }, _ => { });
        }

    protected ReactiveCommand<Unit, T> Of(
        Func<IAsyncEnumerable<T>> asyncEnumerable
        , Action<T> onItem = null
        , IObservable<bool> canExecute = null
        , Action onCompleted = null
        )
        {
        // Each run clears Items, then reads a fresh stream with duplicates removed by the records'
        // own equality. Example: A (Id 1), B (Id 2), then A2 (Id 1, not equal to A) gives Items
        // [A2, B], with A2 replacing A at index 0. Records with an empty Id are always appended.
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<T>(async observer =>
            {
            var anyItem = false;
            try
                {
                Items.Clear();

                await foreach (var item in asyncEnumerable().DistinctBy(e => e))
                    {
                    observer.OnNext(item);
                    anyItem = true;
                    // When onItem is given, Items is left untouched, which is why emptiness is
                    // tracked with anyItem rather than Items.Count.
                    if (onItem is null)
                        if (!item.Id.IsEmpty && Items.Any(e => e.Id == item.Id))
                            Items[Items.IndexOf(Items.First(e => e.Id == item.Id))] = MapPrivileges(item);
                        else
                            Items.Add(MapPrivileges(item));
                    else
                        onItem(item);
                    }

                UxState = UxState.Content;
                }
            catch (Exception exception)
                {
                if (exception is not TimeoutException)
                    Items.Clear();
                UxState = UxState.Failed;
                ErrorText = exception.Message;
                observer.OnError(exception);
                }
            finally
                {
                // The finally block also runs after a failure, so a stream that fails before its
                // first record ends in Empty rather than Failed.
                if (!anyItem)
                    UxState = UxState.Empty;

                observer.OnCompleted();
                onCompleted?.Invoke();
                }
            }), canExecute);
        }

    /// <summary>
    /// Emits the projection of each record, while the record itself, with rights stamped, is still
    /// merged into Items by Id.
    /// </summary>
    protected ReactiveCommand<Unit, TModel> Of<TModel>(
        Func<IAsyncEnumerable<T>> asyncEnumerable
        , Func<T, TModel> onItem
        , IObservable<bool> canExecute = null
        , Action onCompleted = null
        )
        {
        return ReactiveCommand.CreateFromObservable(() => Observable.Create<TModel>(async observer =>
            {
            try
                {
                // The stream factory is called inside the try block, so a factory that throws also
                // leads to the Failed state.
                var items = asyncEnumerable();

                Items.Clear();
                await foreach (var item in items.DistinctBy(e => e))
                    {
                    var model = onItem(item);
                    observer.OnNext(model);
                    if (!item.Id.IsEmpty && Items.Any(e => e.Id == item.Id))
                        Items[Items.IndexOf(Items.First(e => e.Id == item.Id))] = MapPrivileges(item);
                    else
                        Items.Add(MapPrivileges(item));
                    }

                UxState = UxState.Content;
                }
            catch (Exception exception)
                {
                if (exception is not TimeoutException)
                    Items.Clear();
                UxState = UxState.Failed;
                ErrorText = exception.Message;
                observer.OnError(exception);
                }
            finally
                {
                // Emptiness is judged by Items here, because every record lands in Items.
                if (Items.Count == 0) UxState = UxState.Empty;

                observer.OnCompleted();
                onCompleted?.Invoke();
                }
            }), canExecute);
        }


    public virtual bool CanWrite => _lazyCanWrite.Value;
    public virtual bool CanRead => _lazyCanRead.Value;

    public bool Has<TEntity>(EntityAction operation) => App.Has<TEntity>(operation);

    /// <summary>
    /// Gives every record the screen-wide rights, so all records share the same CanWrite and
    /// CanRead.
    /// </summary>
    protected TModel MapPrivileges<TModel>(TModel item) where TModel : class, IPermission
        {
        item.CanWrite = CanWrite;
        item.CanRead = CanRead;
        return item;
        }

    /// <summary>
    /// Uses the rights for the given entity type instead, with Create permission standing for write
    /// access.
    /// </summary>
    protected TModel MapPrivileges<TEntity, TModel>(TModel item) where TModel : class, IPermission
        {
        item.CanWrite = Has<TEntity>(EntityAction.Create);
        item.CanRead = Has<TEntity>(EntityAction.Read);
        return item;
        }
    }
