/*
 * Shows a list fetched from an async sequence in a WPF user control and reloads it when a watched
 * property changes. A subclass calls From with a sequence factory, sets the mapping with OnItem
 * and optionally OnCompleted, then calls Subscribe. Subscribe builds a reactive command on the
 * control and wires property changes to Refresh. Each command run clears Items, streams mapped
 * entries into it, and sets UxState to Loaded, Empty or Error. The control is its own DataContext,
 * so Items, UxState and ErrorText are the view's binding sources.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Shared.Enums;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.Shared.Extensions.Reactive;

[INotifyPropertyChanged]
public partial class ListViewBase<TClient, TListItem> : UserControl, IRefresh where TClient : class
{
    /// <summary>
    /// Set by the builder's Build and null until then, which makes Refresh do nothing.
    /// </summary>
    private ReactiveCommand<Unit, TListItem>? _command;

    [ObservableProperty] private UxState _uxState;

    [ObservableProperty] private string? _errorText;

    public ObservableCollection<TListItem> Items { get; } = [];

    public ListViewBase() => DataContext = this;

    /// <summary>
    /// Resolved through App.Get on every access rather than stored.
    /// </summary>
    private protected TClient _client => App.Get<TClient>();

    private void Watch<TCodeBehind, TProperty>(TCodeBehind control,
        Expression<Func<TCodeBehind, TProperty>>? propertySelector)
        where TCodeBehind : ListViewBase<TClient, TListItem>
    {
        // With a null selector the list never reloads on its own; only explicit Refresh calls
        // fetch.
        if (propertySelector is null)
            return;

        // Changes must settle for 500 ms before a reload, so five quick edits cause one fetch.
        // DistinctUntilChanged then drops a settled value equal to the previous one.
        control.OnChanged(propertySelector)
            .Where(_ => _command is not null)
            .Throttle(TimeSpan.FromMilliseconds(500))
            .ObserveOn(RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Subscribe(_ => Refresh());
    }

    protected ListViewBuilder<TCodeBehind, T, TListItem> From<TCodeBehind, T>(
        Func<IAsyncEnumerable<T>> asyncEnumerable,
        TCodeBehind control)
        where TCodeBehind : ListViewBase<TClient, TListItem> =>
        new(asyncEnumerable, control);

    /// <summary>
    /// The empty handlers consume the result and any error, so a failed fetch does not throw here.
    /// The failure still shows through UxState and ErrorText.
    /// </summary>
    public virtual void Refresh() => _command?.Execute().Subscribe(_ => { }, _ => { });

    protected class ListViewBuilder<TCodeBehind, T, TItem> where TCodeBehind : ListViewBase<TClient, TItem>
    {
        private readonly Func<IAsyncEnumerable<T>> _asyncEnumerable;
        private readonly TCodeBehind _listView;
        /// <summary>
        /// Lets only one fetch fill Items at a time; a second run waits until the first releases.
        /// </summary>
        private readonly SemaphoreSlim _loadGate = new(1, 1);
        private Action? _onCompleted;
        private Func<T, TItem>? _onItem;

        public ListViewBuilder(Func<IAsyncEnumerable<T>> asyncEnumerable, TCodeBehind listView)
        {
            _listView = listView;
            _asyncEnumerable = asyncEnumerable;
        }

        public ListViewBuilder<TCodeBehind, T, TItem> OnItem(Func<T, TItem> onItem)
        {
            _onItem = onItem;
            return this;
        }

        public ListViewBuilder<TCodeBehind, T, TItem> OnCompleted(Action onCompleted)
        {
            _onCompleted = onCompleted;
            return this;
        }

        /// <summary>
        /// Build runs before Watch so the command exists when the Where filter in Watch checks for
        /// it.
        /// </summary>
        public void Subscribe<TProperty>(Expression<Func<TCodeBehind, TProperty>> propertySelector)
        {
            Build();
            _listView.Watch(_listView, propertySelector);
        }

        public void SubscribeWhenVisible<TProperty>(Expression<Func<TCodeBehind, TProperty>> propertySelector)
        {
            _listView.WhenVisible(delegate { Subscribe(propertySelector); }
            );
        }

        private void Build()
        {
            _listView._command = ReactiveCommand.CreateFromObservable<TItem>(() => CreateFetchObservable());
            // Errors from a fetch surface on ThrownExceptions and are logged there.
            _listView._command.ThrownExceptions
                .Subscribe(e => WpfLogger.Log(e));
            _listView._command.Subscribe();
        }

        private IObservable<TItem> CreateFetchObservable() =>
            Observable.Create<TItem>(async observer =>
            {
                await _loadGate.WaitAsync();
                try
                {
                    var source = _asyncEnumerable();
                    // The previous list disappears as soon as a new load starts, before any new
                    // entry arrives.
                    _listView.Items.Clear();
                    await foreach (var entry in source)
                    {
                        // OnItem must be set before a fetch runs. Otherwise this throws inside the
                        // try, and the list enters Error.
                        var item = _onItem!(entry);
                        observer.OnNext(item);
                        _listView.Items.Add(item);
                    }

                    _listView.UxState = UxState.Loaded;
                }
                catch (Exception e)
                {
                    _listView.Items.Clear();
                    _listView.UxState = UxState.Error;
                    _listView.ErrorText = e.Message;
                    observer.OnError(e);
                }
                finally
                {
                    // Runs after both success and failure. A sequence that yields nothing ends
                    // with zero items and no error, so UxState becomes Empty.
                    _loadGate.Release();
                    if (_listView.Items.Count == 0 && _listView.UxState != UxState.Error)
                        _listView.UxState = UxState.Empty;
                    observer.OnCompleted();
                    _onCompleted?.Invoke();
                }
            });
    }
}
