/*
 * Base view models that run a ReactiveCommand and turn its progress, results and failures into a
 * UxState and screen texts for binding. The non-generic class only watches for the first execution
 * to finish. The generic subclass hides Command with a typed one, raises OnResult and sets Ok for
 * each item, and sends thrown exceptions to HandleError. Every subscription goes into the shared
 * _subscribes container, which Cleanup empties. Command must be assigned before Refresh.
 */
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.ExceptionServices;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.ViewModels;
using UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

public abstract class ReactiveModelView :
    ReactiveObject,
    IViewModel,
    IRefresh
{
    #region Commands
    /// <summary>
    /// Holds every subscription made by the Command setters and Refresh, so Cleanup and Dispose can
    /// drop them all at once.
    /// </summary>
    protected readonly CompositeDisposable _subscribes = [];
    private protected ReactiveCommand<Unit, Unit>? _command;
    #endregion
    
    #region Privileges

    /// <summary>
    /// Both privileges default to granted. The generic subclass replaces these with checks against
    /// App for its entity type.
    /// </summary>
    private protected Lazy<bool> _lazyCanWrite = new(true);
    private protected Lazy<bool> _lazyCanRead = new(true);

    #endregion

    protected ReactiveModelView()
    {
        TitleText = R.It_s_a_bit_empty_here___;
        DescriptionText = string.Empty;
        
        // States
        ErrorText = R.ErrorSmile;
        NoConnectionText = R.ReactiveModel_There_is_no_connection_to_the_server;
        UnauthorizedText = R.ReactiveModel_You_are_not_authorized_to_access_this_resource;
    }

    protected internal virtual ReactiveCommand<Unit, Unit>? Command
    {
        get => _command;
        set
        {
            // The value must not be null, because it is dereferenced right away. IsExecuting
            // reports its current value on subscribe, so Skip(1) ignores that first false and
            // reacts only to real transitions. When an execution ends while the state is still
            // Initial, the state becomes Ok.
            _command = value;
            _command!
                .IsExecuting!
                .Skip(1)
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(executing =>
                {
                    if (UxState == UxState.Initial && !executing)
                        UxState = UxState.Ok;
                })
                .DisposeWith(_subscribes);   
        }
    }

    #region Privileges
    
    public bool Has<T>(EntityAction operation)
        => App.Has<T>(operation);
    
    /// <summary>
    /// Copies this view model's own privileges onto the item, while the overload below asks App
    /// about the entity type TEntity.
    /// </summary>
    protected TModel MapPrivileges<TModel>(TModel item)
        where TModel : Model
    {
        item.CanWrite = CanWrite;
        item.CanRead = CanRead;
        return item;
    }

    protected TModel MapPrivileges<TEntity, TModel>(TModel item)
        where TModel : Model
    {
        item.CanWrite = Has<TEntity>(EntityAction.Write);
        item.CanRead = Has<TEntity>(EntityAction.Read);
        return item;
    }
    #endregion

    /// <summary>
    /// Wraps an async stream as a command that produces one value per element. Each element is
    /// pushed to subscribers, then onItem runs through App.Run. An exception from the stream is
    /// forwarded with OnError, and onCompleted runs whether or not the stream failed.
    /// </summary>
    protected ReactiveCommand<Unit, T> Of<T>(
        Func<IAsyncEnumerable<T>> asyncEnumerable,
        IObservable<bool>? canExecute = null,
        Action<T>? onItem = null,
        Action? onCompleted = null
    ) => ReactiveCommand.CreateFromObservable<T>(() => Observable.Create<T>(async observer =>
    {
        try
        {
            await foreach (var item in asyncEnumerable())
            {
                observer.OnNext(item);
                App.Run(() => onItem?.Invoke(item));
            }
        }
        catch (Exception exception)
        {
            observer.OnError(exception);
        }
        finally
        {
            observer.OnCompleted();
            App.Run(() => onCompleted?.Invoke());
        }
    }), canExecute);
    
    
    /// <summary>
    /// Создаёт экземпляр объекта. Как правило, получает его из контейнера сервисов приложения
    /// </summary>
    /// <typeparam name="TClient">тип создаваемого объекта</typeparam>
    protected TClient Get<TClient>() where TClient : class => App.Get<TClient>();

    public virtual void Refresh()
    {
        // Runs on the task pool and is observed on the main thread. The empty error handler keeps
        // a failed run from throwing here and leaves failures to ThrownExceptions. Throws if
        // Command was never assigned.
        Command!.Execute(Unit.Default)
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(_ => { }, _ => { })
            .DisposeWith(_subscribes);
    }

    protected void Cleanup()
    {
        // Clear disposes every held subscription and keeps the container usable for new ones.
        _subscribes.Clear();
    }

    protected internal void Dispose()
    {
        Cleanup();
    }

    
    #region Privileges
    
    public virtual bool CanWrite => _lazyCanWrite.Value;
    public virtual bool CanRead => _lazyCanRead.Value;
    
    #endregion
    
    #region UI
    [Reactive] public UxState UxState { get; set; }

    [Reactive] public string ErrorText { get; set; }
    [Reactive] protected string NoConnectionText { get; set; }
    [Reactive] protected string UnauthorizedText { get; set; }
    
    [Reactive]
    public string? Title { get; set; }
    [Reactive]
    public string? SubTitle { get; set; }
    [Reactive]
    public string? TitleText { get; set; }
    [Reactive]
    public string? DescriptionText { get; set; }
    [Reactive]
    public string? LeftActionText { get; set; }
    [Reactive]
    public string? RightActionText { get; set; }
    [Reactive]
    public object? Icon { get; set; }

    #endregion
}

public abstract class ReactiveModelView<T> : ReactiveModelView
    where T : class, IPermission, IHaveId<Id>
{
    protected ReactiveModelView()
    {
        // App.Has is not called until CanWrite or CanRead is first read, and the answer is then
        // cached for this instance.
        _lazyCanWrite = new Lazy<bool>(() => App.Has<T>(EntityAction.Write));
        _lazyCanRead = new Lazy<bool>(() => App.Has<T>(EntityAction.Read));
    }
    
    #region Commands

    /// <summary>
    /// This is a separate field from the base class field of the same name, so the base Command
    /// property and this one do not share a value.
    /// </summary>
    private protected ReactiveCommand<Unit, T>? _command;
    
    protected internal new ReactiveCommand<Unit, T>? Command
    {
        get => _command;
        set
        {
            _command = value;
            // Each produced item is raised through OnResult and sets the state to Ok on the main
            // thread. Failures arrive separately through ThrownExceptions.
            _command!.ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(item =>
                {
                    #pragma warning disable CA1416
                    OnResult?.Invoke(this, item);
                    UxState = UxState.Ok;
                    #pragma warning restore CA1416
                })
                .DisposeWith(_subscribes);
            
            _command!.ThrownExceptions
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(HandleError)
                .DisposeWith(_subscribes);
        }
    }
    #endregion
    
    #region Model

    public T? Item { get; set; }

    private protected event EventHandler<T?> OnResult;

    #endregion

    public override void Refresh()
    {
        // Cleanup also removes the result and error subscriptions made when Command was assigned,
        // so they are made again here before this execution.
        Cleanup();
        Command = _command;
        
        _command!.Execute(Unit.Default)
            .SubscribeOn(RxSchedulers.TaskpoolScheduler)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Subscribe(_ => { }, _ => { })
            .DisposeWith(_subscribes);
    }
    
    private void HandleError(Exception exception)
    {
        // A timeout is not shown as an error: the state returns to Ok and nothing is logged or
        // written to ErrorText.
        if (exception is TimeoutException)
        {
            UxState = UxState.Ok;
            return;
        }
        UxState = UxState.Error;
        ErrorText = exception.Message;
        WpfLogger.Log(exception);
    }
}
