/*
 * A base control that also acts as its own reactive view model. It runs a ReactiveCommand that
 * streams an async sequence of models into Items and steps UxState through Data, Error and None
 * while setting ErrorText. Command must be set before Refresh does anything, usually to the
 * command built by one of the Of overloads. Setting Command disposes every subscription held in
 * _subscribes, including runs of Refresh still in flight. Errors from the command reach
 * HandleError through ThrownExceptions. The private fields back properties that raise change
 * notifications for binding.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

[Obsolete("Use ReactiveListView<T, TClient> or ReactiveModelView<T> instead.")]
public abstract class ViewModel<T> : ReactiveUserControl<ViewModel<T>>, IRefresh, IReactiveObject
    where T : Model
{
    #region Declarations

    /// <summary>
    /// Holds the two Command subscriptions and every in-flight Refresh run; Clear on it disposes
    /// them all, so setting Command cancels everything tied to the previous command.
    /// </summary>
    protected readonly CompositeDisposable _subscribes = [];

    /// <summary>
    /// Backing field for Command; read through the property so Refresh can skip running while it is
    /// null.
    /// </summary>
    private protected ReactiveCommand<Unit, T> _command;

    private UxState uxState;
    private string errorText;
    private string noConnectionText;
    private string unauthorizedText;
    private string title;
    private string subTitle;
    private string titleText;
    private string descriptionText;
    private string leftActionText;
    private string rightActionText;
    private object icon;

    /// <summary>
    /// Evaluated once on first read of CanWrite or CanRead, which MapPrivileges then stamps onto
    /// every item.
    /// </summary>
    private protected readonly Lazy<bool> _lazyCanWrite;
    private protected readonly Lazy<bool> _lazyCanRead;

    #endregion

    #region Constructor

    protected ViewModel()
    {
        // Bindings resolve against the control itself, and ReactiveUI's ViewModel points back to
        // the same object, so both binding paths see these properties.
        DataContext = ViewModel = this;

        // Placeholder texts start as resource strings; subclasses may overwrite them after the
        // base constructor runs.
        TitleText = R.It_s_a_bit_empty_here___;
        DescriptionText = string.Empty;
        ErrorText = R.ErrorSmile;
        NoConnectionText = R.ReactiveModel_There_is_no_connection_to_the_server;
        UnauthorizedText = R.ReactiveModel_You_are_not_authorized_to_access_this_resource;
    }

    #endregion

    #region Methods

    public virtual void Refresh()
    {
        // Without a command there is nothing to run, so the call returns quietly instead of
        // throwing.
        if (Command is not { } cmd)
            return;

        // Each run keeps its subscription in _subscribes until it ends or Command is
        // replaced.
        var run = new SingleAssignmentDisposable();
        _subscribes.Add(run);
        // The empty error handler keeps a failed run from throwing here; failures are reported by
        // the ThrownExceptions subscription set up in Command, which calls HandleError.
        run.Disposable = Command.Execute(Unit.Default)
               .SubscribeOn(RxSchedulers.MainThreadScheduler)
               .ObserveOn(RxSchedulers.MainThreadScheduler)
               .Finally(() => _subscribes.Remove(run))
               .Subscribe(_ => { }, _ => { });
    }

    #endregion

    #region Builder

    public ObservableCollection<T> Items { get; set; } = [];

    protected internal ReactiveCommand<Unit, T> Command
    {
        get => _command;
        set
        {
            // Must run before the new command is stored, so subscriptions to the old command's
            // streams are disposed rather than kept in the new set.
            _subscribes.Clear();

            _command = value;

            // Subscribes to the command's results so they are observed on the UI thread; the
            // values themselves are discarded here.
            _command.ObserveOn(RxSchedulers.MainThreadScheduler)
                   .Subscribe(_ => { })
                   .DisposeWith(_subscribes);

            // Routes every exception the command raises to HandleError on the UI thread, where
            // items and state are updated.
            _command.ThrownExceptions
                   .ObserveOn(RxSchedulers.MainThreadScheduler)
                   .Subscribe(HandleError)
                   .DisposeWith(_subscribes);
        }
    }

    /// <summary>
    /// Stream flat: each element from the async sequence is yielded to subscribers
    /// (in order, without materialisation) and surfaced via <paramref name="onItem"/>.
    /// Without <paramref name="onItem"/> the sequence is populated into <see cref="Items"/>
    /// with mapped privileges. On completion the state flips to <see cref="UxState.Data"/>;
    /// it falls back to <see cref="UxState.None"/> when no element was produced.
    /// </summary>
    protected ReactiveCommand<Unit, T> Of(Func<IAsyncEnumerable<T>> asyncEnumerable,
                                          Action<T>? onItem = null,
                                          IObservable<bool>? canExecute = null,
                                          Action? onCompleted = null)
    {
        return ReactiveCommand.CreateFromObservable(
            () => Observable.Create<T>(async observer =>
            {
                // Without a per-item callback, loading is delegated to
                // CollectionOps.PopulateInline, which receives setters for UxState and ErrorText
                // and a mapper that stamps privileges on each item.
                if (onItem is null)
                {
                    await CollectionOps.PopulateInline<T, T>(asyncEnumerable,
                                                             Items,
                                                             item => MapPrivileges(item),
                                                             observer,
                                                             state => UxState = state,
                                                             err => ErrorText = err,
                                                             onCompleted);
                    return;
                }

                var anyItem = false;
                try
                {
                    // Items is emptied before the first await, so the list starts empty for this
                    // run; in this overload onItem is responsible for adding anything back.
                    Items.Clear();

                    await foreach (var item in asyncEnumerable())
                    {
                        // Each element is pushed to the command's subscribers before onItem runs,
                        // so observers see it even if the callback then throws.
                        observer.OnNext(item);
                        anyItem = true;
                        onItem.Invoke(item);
                    }

                    UxState = UxState.Data;
                }
                catch (Exception ex)
                {
                    // On failure other than a timeout the partial result is dropped, so the list
                    // never shows half a load next to the error state.
                    if (ex is not TimeoutException)
                        Items.Clear();
                    UxState = UxState.Error;
                    // The exception message becomes the user-visible error text; the error is then
                    // forwarded to the observer, which lets the command raise it through
                    // ThrownExceptions.
                    ErrorText = ex.Message;

                    observer.OnError(ex);
                }
                finally
                {
                    // Runs after both success and failure: a sequence that yields nothing ends in
                    // None; a failure before the first element therefore also ends in None, while
                    // ErrorText keeps the message set in catch.
                    if (!anyItem)
                        UxState = UxState.None;

                    observer.OnCompleted();
                    // onCompleted runs after every run, including failed ones, and after the final
                    // UxState has been set.
                    onCompleted?.Invoke();
                }
            }),
            canExecute);
    }

    /// <summary>
    /// Stream flat with projection: each raw element is shaped by <paramref name="onItem"/>
    /// into the command's output before yielding, while the raw element is upserted into
    /// <see cref="Items"/> with mapped privileges.
    /// </summary>
    protected ReactiveCommand<Unit, TModel> Of<TModel>(Func<IAsyncEnumerable<T>> asyncEnumerable,
                                                       Func<T, TModel> onItem,
                                                       IObservable<bool>? canExecute = null,
                                                       Action? onCompleted = null)
    {
        return ReactiveCommand.CreateFromObservable(
            () => Observable.Create<TModel>(async observer =>
            {
                var anyItem = false;
                try
                {
                    Items.Clear();

                    await foreach (var raw in asyncEnumerable())
                    {
                        // onItem only shapes what subscribers receive; Items always gets the raw
                        // element. For example, a projection to an id yields ids to observers
                        // while Items fills with the full models.
                        var item = onItem(raw);
                        observer.OnNext(item);
                        anyItem = true;
                        // Each raw element is upserted after its privileges are stamped from the
                        // control-wide CanWrite and CanRead.
                        CollectionOps.Upsert(Items, MapPrivileges(raw));
                    }

                    UxState = UxState.Data;
                }
                catch (Exception ex)
                {
                    if (ex is not TimeoutException)
                        Items.Clear();
                    UxState = UxState.Error;
                    ErrorText = ex.Message;

                    observer.OnError(ex);
                }
                finally
                {
                    if (!anyItem)
                        UxState = UxState.None;

                    observer.OnCompleted();
                    onCompleted?.Invoke();
                }
            }),
            canExecute);
    }

    public virtual bool CanWrite => _lazyCanWrite.Value;

    public virtual bool CanRead => _lazyCanRead.Value;

    /// <summary>
    /// Asks the application-wide check for the given entity type and action, independent of this
    /// control's own flags.
    /// </summary>
    public bool Has<TEntity>(EntityAction operation)
        => App.Has<TEntity>(operation);

    /// <summary>
    /// Stamps the control-wide flags onto the item and returns the same instance, so it can be used
    /// inline in a projection.
    /// </summary>
    protected TModel MapPrivileges<TModel>(TModel item)
        where TModel : Model
    {
        item.CanWrite = CanWrite;
        item.CanRead = CanRead;

        return item;
    }

    /// <summary>
    /// Sets the flags from a per-entity check on TEntity instead of the control's flags, for items
    /// whose rights depend on their own entity type.
    /// </summary>
    protected TModel MapPrivileges<TEntity, TModel>(TModel item)
        where TModel : Model
    {
        item.CanWrite = Has<TEntity>(EntityAction.Write);
        item.CanRead = Has<TEntity>(EntityAction.Read);

        return item;
    }

    #endregion

    #region Build properties

    public UxState UxState
    {
        get => uxState;
        // RaiseAndSetIfChanged compares with the current value and, only on a change, calls
        // RaisePropertyChanging and RaisePropertyChanged below, so the view updates.
        set => this.RaiseAndSetIfChanged(ref uxState, value);
    }

    public string ErrorText
    {
        get => errorText;
        set => this.RaiseAndSetIfChanged(ref errorText, value);
    }

    protected string NoConnectionText
    {
        get => noConnectionText;
        set => this.RaiseAndSetIfChanged(ref noConnectionText, value);
    }

    protected string UnauthorizedText
    {
        get => unauthorizedText;
        set => this.RaiseAndSetIfChanged(ref unauthorizedText, value);
    }

    public string Title
    {
        get => title;
        set => this.RaiseAndSetIfChanged(ref title, value);
    }

    public string SubTitle
    {
        get => subTitle;
        set => this.RaiseAndSetIfChanged(ref subTitle, value);
    }

    public string TitleText
    {
        get => titleText;
        set => this.RaiseAndSetIfChanged(ref titleText, value);
    }

    public string DescriptionText
    {
        get => descriptionText;
        set => this.RaiseAndSetIfChanged(ref descriptionText, value);
    }

    public string LeftActionText
    {
        get => leftActionText;
        set => this.RaiseAndSetIfChanged(ref leftActionText, value);
    }

    public string RightActionText
    {
        get => rightActionText;
        set => this.RaiseAndSetIfChanged(ref rightActionText, value);
    }

    public object Icon
    {
        get => icon;
        set => this.RaiseAndSetIfChanged(ref icon, value);
    }

    #endregion

    #region Inpc

    /// <summary>
    /// These events are declared explicitly to satisfy IReactiveObject; ReactiveUI's property
    /// helpers raise them through the two Raise methods.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    public event PropertyChangingEventHandler? PropertyChanging;

    public void RaisePropertyChanging(PropertyChangingEventArgs args)
        => PropertyChanging?.Invoke(this, args);

    public void RaisePropertyChanged(PropertyChangedEventArgs args)
        => PropertyChanged?.Invoke(this, args);

    /// <summary>
    /// Manual raise by property name, for code that sets fields directly instead of going through
    /// RaiseAndSetIfChanged.
    /// </summary>
    protected void OnPropertyChanging(string propertyName)
        => PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));

    protected void OnPropertyChanged(string propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    #endregion

    #region Error Handling

    private void HandleError(Exception exception)
    {
        switch (exception)
        {
            // A timeout does not count as a failure here: Items are left as they are and the state
            // returns to Data, so anything loaded stays visible.
            case TimeoutException:
                UxState = UxState.Data;
                return;
        }

        // For any other error the list is cleared, the state switches to Error with the
        // exception's message, and the exception is logged.
        Items.Clear();
        UxState = UxState.Error;
        ErrorText = exception.Message;

        WpfLogger.Log(exception);
    }

    #endregion
}
