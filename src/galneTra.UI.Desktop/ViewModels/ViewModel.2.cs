/*
 * Base control for list screens: a subclass builds a ReactiveCommand with Of and assigns it to
 * Command, and Refresh runs it. Each run streams records from an async source into Items, mapping
 * each one through onItem and ending with UxState set to None, Error or Empty. The Command setter
 * subscribes to the command's failures and builds Cleanup. Privilege helpers copy read and write
 * rights onto models, either from App.Has per entity type or from this view's lazy CanRead and
 * CanWrite.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.WPF.Providers;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.Geo.Standard;
using ReactiveUI;
// ReSharper disable PropertyCanBeMadeInitOnly.Global

namespace galneTra.UI.Desktop.ViewModels;

[ObservableObject]
public abstract partial class
    ViewModel<T, TModel> : ReactiveUserControl<ViewModel<T, TModel>>, IRefresh where T : class, IHaveId<Id>, IPermission
{
    // ReSharper disable once InconsistentNaming
    private protected ReactiveCommand<Unit, TModel> _command;

    /// <summary>
    /// Stays null until Command is assigned, because only the setter builds it.
    /// </summary>
    protected IDisposable Cleanup;

    public ObservableCollection<TModel> Items { get; set; } = [];

    protected internal ReactiveCommand<Unit, TModel> Command
    {
        get => _command;
        set
        {
            _command = value;
            _command
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(_ => { });
            // ThrownExceptions also carries the OnError raised inside Of. A TimeoutException only
            // resets UxState to None and keeps the items. Any other exception clears the list,
            // shows its message and is logged.
            _command.ThrownExceptions
                .SubscribeOn(RxApp.TaskpoolScheduler)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(exception =>
                {
                    switch (exception)
                    {
                        case TimeoutException:
                            UxState = UxState.None;
                            break;
                        default:
                            Items.Clear();
                            UxState = UxState.Error;
                            ErrorText = exception.Message;
                            Loggy.Log(exception);
                            break;
                    }
                });
            // Disposes the command, then every item that implements IDisposable; the as-cast skips
            // items that do not.
            Cleanup = Disposable.Create(() =>
            {
                Command.Dispose();
                foreach (var item in Items) (item as IDisposable)?.Dispose();
            });
        }
    }

    public ViewModel()
    {
        // Pointing both DataContext and ViewModel at this instance lets bindings reach the
        // generated properties directly.
        DataContext = ViewModel = this;
        TitleText = Lang.It_s_a_bit_empty_here___;
        DescriptionText = string.Empty;
        ErrorText = Lang.ErrorSmile;
        NoConnectionText = Lang.ReactiveModel_There_is_no_connection_to_the_server;
        UnauthorizedText = Lang.ReactiveModel_You_are_not_authorized_to_access_this_resource;
    }

    /// <summary>
    /// Command must be assigned before this is called, since _command is used directly.
    /// </summary>
    public virtual void Refresh()
    {
        _command.Execute(Unit.Default)
            .SubscribeOn(RxApp.MainThreadScheduler)
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(_ => { }, _ => { });
    }

    /// <summary>
    /// Every run clears Items and refills it from a fresh call to asyncEnumerable. For example, a
    /// source yielding a, b, a emits two models, because the duplicate a is dropped. onCompleted
    /// runs after every run, failed or not.
    /// </summary>
    protected ReactiveCommand<Unit, TModel> Of(Func<IAsyncEnumerable<T>> asyncEnumerable,
                                                 Func<T, TModel> onItem, IObservable<bool>? canExecute = null,
                                                 Action? onCompleted = null) =>
        ReactiveCommand.CreateFromObservable(() => Observable.Create<TModel>(async observer =>
        {
            try
            {
                // DistinctBy(e => e) keeps the first of any items that T's equality treats as
                // equal.
                var linqAsync = asyncEnumerable().DistinctBy(e => e);
                Items.Clear();

                // ReSharper disable once PossibleNullReferenceException
                var enumerator = linqAsync.GetAsyncEnumerator();
                try
                {
                    while (await enumerator.MoveNextAsync())
                    {
                        var item = enumerator.Current;
                        var model = onItem(item);
                        observer.OnNext(model);
                        // Each model reaches subscribers before Items, and the list grows while
                        // the source is still streaming.
                        Items.Add(model);
                    }
                }
                finally
                {
                    // The finally block releases the source even when onItem or MoveNextAsync
                    // throws.
                    if (enumerator != null) await enumerator.DisposeAsync();
                }

                UxState = UxState.None;
            }
            catch (Exception exception)
            {
                if (exception is not TimeoutException)
                {
                    Items.Clear();
                    UxState = UxState.Error;
                    ErrorText = exception.Message;
                }
                observer.OnError(exception);
            }
            finally
            {
                // This runs after success and after failure. A failed load other than a timeout has
                // already cleared Items, so its Error state is replaced by Empty here.
                if (Items.Count == 0) UxState = UxState.Empty;
                observer.OnCompleted();
                onCompleted?.Invoke();
            }
        }), canExecute);

    /// <summary>
    /// Must be assigned before CanWrite is read, since Value is read without a null check; the same
    /// holds for _lazyCanRead.
    /// </summary>
    private protected Lazy<bool> _lazyCanWrite;

    public virtual bool CanWrite => _lazyCanWrite.Value;

    private protected Lazy<bool> _lazyCanRead;

    public virtual bool CanRead => _lazyCanRead.Value;

    public bool Has<TEntity>(EntityAction operation) => App.Has<TEntity>(operation);

    /// <summary>
    /// Rights come from App.Has for TEntity, which can differ from this view's T.
    /// </summary>
    protected TModelEntity MapPrivileges<TEntity, TModelEntity>(TModelEntity item) where TModelEntity : IPermission
    {
        (item.CanWrite,
            item.CanRead) = (Has<TEntity>(EntityAction.Write),
            Has<TEntity>(EntityAction.Read));
        return item;
    }

    /// <summary>
    /// Copies this view's rights onto the item, which evaluates both lazy values.
    /// </summary>
    protected TPermission MapPrivileges<TPermission>(TPermission item) where TPermission : class, IPermission
    {
        (item.CanWrite,
            item.CanRead) = (CanWrite,
            CanRead);
        return item;
    }

    /// <summary>
    /// The generated properties raise change notifications, so bindings follow the state and texts
    /// set by Of and the error handler.
    /// </summary>
    [ObservableProperty] private UxState _uxState;
    [ObservableProperty] private string _title;
    [ObservableProperty] private string _subTitle;
    [ObservableProperty] private string _errorText;
    [ObservableProperty] private string _noConnectionText;
    [ObservableProperty] private string _unauthorizedText;
    [ObservableProperty] private string _titleText;
    [ObservableProperty] private string _descriptionText;
    [ObservableProperty] private string _actionText;
    [ObservableProperty] private object _icon;
}
