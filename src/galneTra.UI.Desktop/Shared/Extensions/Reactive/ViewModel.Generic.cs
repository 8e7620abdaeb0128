/*
 * An obsolete list screen that is both a user control and its own view model. A command built with
 * Of streams entities, maps each one to a TModel, and fills Items while setting UxState to Ok,
 * Error or NotFound. Refresh runs that command and keeps each run's subscription in _subscribes
 * until the run ends. Assigning Command drops all earlier subscriptions, including running ones,
 * and subscribes error handling again. The class implements IReactiveObject itself so its
 * [Reactive] properties can raise change notifications through the events below.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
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
using UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

[Obsolete("Use ReactiveListView<T, TPermission, TClient> instead.")]
public abstract class ViewModel<T, TModel> :
    ReactiveUserControl<ViewModel<T, TModel>>,
    IRefresh,
    IReactiveObject
    where T : class, IHaveId<Id>, IPermission
{
    #region Commands
    private readonly CompositeDisposable _subscribes = new();
    private protected ReactiveCommand<Unit, TModel>? _command;
    #endregion
    
    #region Privileges

    private protected readonly Lazy<bool> _lazyCanWrite;
    private protected readonly Lazy<bool> _lazyCanRead;

    #endregion

    protected ViewModel()
    {
        // Sets both DataContext and the ReactiveUserControl ViewModel to the control itself, so
        // bindings in its markup resolve against its own properties.
        DataContext = ViewModel = this;
        TitleText = R.It_s_a_bit_empty_here___;
        DescriptionText = string.Empty;
        
        // States
        ErrorText = R.ErrorSmile;
        NoConnectionText = R.ReactiveModel_There_is_no_connection_to_the_server;
        UnauthorizedText = R.ReactiveModel_You_are_not_authorized_to_access_this_resource;
    }

    public virtual void Refresh()
    {
        // With no command assigned, Refresh does nothing.
        if (_command is null)
            return;

        // Each run keeps its subscription in _subscribes until it ends or Command is replaced.
        var run = new SingleAssignmentDisposable();
        _subscribes.Add(run);
        // The disposable is registered before subscribing so Finally can remove it even if the run
        // ends at once. The empty error handler leaves failures to the ThrownExceptions
        // subscription.
        run.Disposable = _command
            .Execute(Unit.Default)
            .SubscribeOn(RxSchedulers.MainThreadScheduler)
            .ObserveOn(RxSchedulers.MainThreadScheduler)
            .Finally(() => _subscribes.Remove(run))
            .Subscribe(_ => { }, _ => { });
    }

    public ObservableCollection<TModel> Items { get; set; } = [];

    protected internal ReactiveCommand<Unit, TModel>? Command
    {
        get => _command;
        set
        {
            // Clearing first disposes the subscriptions and runs tied to the previous command. The
            // new value must not be null.
            _subscribes.Clear();
            _command = value;
            
            _command!.ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(_ => { })
                .DisposeWith(_subscribes);
            
            _command!.ThrownExceptions
                .ObserveOn(RxSchedulers.MainThreadScheduler)
                .Subscribe(HandleError)
                .DisposeWith(_subscribes);
        }
    }

    protected ReactiveCommand<Unit, TModel>? Of(
        Func<IAsyncEnumerable<T>> asyncEnumerable,
        Func<T, TModel> onItem,
        IObservable<bool>? canExecute = null,
        Action? onCompleted = null
    ) => ReactiveCommand.CreateFromObservable<TModel>(() => Observable.Create<TModel>(async observer =>
    {
        try
        {
            // Each execution starts from an empty list, so items from an earlier run are not kept.
            Items.Clear();
            await foreach (var item in asyncEnumerable())
            {
                var model = onItem(item);
                observer.OnNext(model);
                Items.Add(model);
            }

            UxState = UxState.Ok;
        }
        catch (Exception exception)
        {
            // A timeout keeps the items loaded so far, and any other failure discards them. Either
            // way the state is set to Error and the message is shown.
            if (exception is not TimeoutException)
                Items.Clear();
            UxState = UxState.Error;
            ErrorText = exception.Message;
            observer.OnError(exception);
        }
        finally
        {
            // This runs after both success and failure. So when the list is empty, for example a
            // stream with no elements or a non-timeout failure that cleared Items, the state
            // becomes NotFound here instead of Ok or Error.
            if (Items.Count == 0)
                UxState = UxState.NotFound;
            observer.OnCompleted();
            onCompleted?.Invoke();
        }
    }), canExecute);
    
    #region Privileges
    
    public virtual bool CanWrite => _lazyCanWrite.Value;
    public virtual bool CanRead => _lazyCanRead.Value;
    
    public bool Has<TEntity>(EntityAction operation)
        => App.Has<TEntity>(operation);

    protected TModelEntity MapPrivileges<TEntity, TModelEntity>(TModelEntity item)
        where TModelEntity : Model
    {
        item.CanWrite = Has<TEntity>(EntityAction.Write);
        item.CanRead = Has<TEntity>(EntityAction.Read);
        return item;
    }

    protected TPermission MapPrivileges<TPermission>(TPermission item)
        where TPermission : Model
    {
        item.CanWrite = CanWrite;
        item.CanRead = CanRead;
        return item;
    }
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

    #region IReactiveObject implementation

    /// <summary>
    /// ReactiveUI's property helpers raise notifications through RaisePropertyChanging and
    /// RaisePropertyChanged, and those forward to these events.
    /// </summary>
    public event PropertyChangedEventHandler?      PropertyChanged;
    public event PropertyChangingEventHandler?     PropertyChanging;
    
    public void RaisePropertyChanging(PropertyChangingEventArgs args) 
        => PropertyChanging?.Invoke(this, args);

    public void RaisePropertyChanged(PropertyChangedEventArgs args)
        => PropertyChanged?.Invoke(this, args);

    protected void OnPropertyChanging([CallerMemberName] string? propertyName = null) 
        => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

    protected void OnPropertyChanged([CallerMemberName] string? propertyName = null) 
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


    #endregion

    private void HandleError(Exception exception)
    {
        // Follows the same timeout rule as the other base class. Any other failure also empties
        // Items before the error is shown and logged.
        if (exception is TimeoutException)
        {
            UxState = UxState.Ok;
            return;
        }
        
        Items.Clear();
        UxState = UxState.Error;
        ErrorText = exception.Message;
        WpfLogger.Log(exception);
    }
}
