/*
 * Multi-select, search-as-you-type picker that keeps its picks in a bound collection of
 * SearchModel. Edits to SearchText go through an Rx pipeline (trim, distinct, throttle) into
 * RunSearch. RunSearch cancels the previous query, streams results from Source, and replaces Items
 * only if no newer search has started since. Every change to the selection (row click, Enter, chip
 * delete, Backspace, clear all) edits SelectedItems, and its CollectionChanged event funnels into
 * OnSelectionMutated. That method re-derives the row flags, the counters and the validation state.
 * The pipeline exists only between Loaded and Unloaded, and the window dismiss handlers are
 * attached only while the dropdown is open.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using MaterialDesign = MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Shared.Components.Controls.Inputs;

/// <summary>
///     Borderless, multi-select, async type-ahead.
///     - Typing runs a throttled search against Source, with Filter applied to the query
///     - Picks are shown as chips and kept in SelectedItems
///     - Min/max limits are reported as validation errors on the control
/// </summary>
[INotifyPropertyChanged]
public partial class SearchableMultiSelectComboBox : UserControl
{
    // Dummy target for the binding that carries the validation errors.
    private static readonly DependencyProperty _validationHelperProperty =
        DependencyProperty.Register("ValidationHelper", typeof(int), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(0));

    /// <summary>
    /// Bindable selection collection; the change callback moves the CollectionChanged subscription
    /// from the old collection to the new one, so only the current collection drives the control.
    /// </summary>
    public static readonly DependencyProperty SelectedItemsProperty =
        DependencyProperty.Register(nameof(SelectedItems), typeof(ObservableCollection<SearchModel>),
            typeof(SearchableMultiSelectComboBox), new PropertyMetadata(null, OnSelectedItemsChanged));

    /// <summary>
    /// Queried by RunSearch, which passes a SearchFilter configurator and consumes the result as an
    /// async stream; when null, a search yields an empty list and shows the empty state.
    /// </summary>
    public static readonly DependencyProperty SourceProperty =
        DependencyProperty.Register(nameof(Source), typeof(ISearchable), typeof(SearchableMultiSelectComboBox));

    /// <summary>
    /// Invoked inside the search configurator after the query text and take count are applied to
    /// the same SearchFilter, so it runs last on each query.
    /// </summary>
    public static readonly DependencyProperty FilterProperty =
        DependencyProperty.Register(nameof(Filter), typeof(Action<SearchFilter>), typeof(SearchableMultiSelectComboBox));

    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(null, OnLabelChanged));

    public static readonly DependencyProperty HintProperty =
        DependencyProperty.Register(nameof(Hint), typeof(string), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(R.Search___));

    /// <summary>
    /// Zero disables the minimum, because every check against it is guarded by a greater-than-zero
    /// test.
    /// </summary>
    public static readonly DependencyProperty MinSelectedItemsProperty =
        DependencyProperty.Register(nameof(MinSelectedItems), typeof(int), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(0, OnLimitsChanged));

    /// <summary>
    /// Zero means no upper limit; every use is guarded by a greater-than-zero test, both in AddItem
    /// and in the derived counter text.
    /// </summary>
    public static readonly DependencyProperty MaxSelectedItemsProperty =
        DependencyProperty.Register(nameof(MaxSelectedItems), typeof(int), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(0, OnLimitsChanged));

    /// <summary>
    /// Passed to WithTake on each query; defaults to 8 rows.
    /// </summary>
    public static readonly DependencyProperty MaxResultsProperty =
        DependencyProperty.Register(nameof(MaxResults), typeof(int), typeof(SearchableMultiSelectComboBox),
            new PropertyMetadata(8));

    // Throttle via Rx, not a timer. Naturally collapses cancel/reschedule into one.
    private const int _debounceMilliseconds = 250;

    /// <summary>
    /// Replaced on every RunSearch after the previous one is cancelled and disposed, and cancelled
    /// on unload so an in-flight stream stops.
    /// </summary>
    private CancellationTokenSource? _searchCts;

    // Lives from load to unload.
    private IDisposable? _searchPipeline;

    // Held so validation errors can be marked and cleared on it.
    private BindingExpressionBase? _validationBinding;
    /// <summary>
    /// Window the dismiss handlers are currently attached to; null whenever they are detached,
    /// which makes DetachDismissHandlers a no-op.
    /// </summary>
    private Window? _window;

    // Message currently marked on the validation binding.
    private string? _activeError;
    /// <summary>
    /// Incremented at the start of each RunSearch; a search applies results and clears IsSearching
    /// only while its snapshot still equals this value.
    /// </summary>
    private int _searchGeneration;
    /// <summary>
    /// Set by user edits just before the collection changes, so the validation pass triggered by
    /// that change already sees it; until then errors are marked on the binding but ShowError stays
    /// false.
    /// </summary>
    private bool _touched;

    public SearchableMultiSelectComboBox()
    {
        InitializeComponent();
        // Only the inner root gets this DataContext, so the template binds to the control's own
        // properties while bindings the parent sets on the control still resolve against the
        // inherited context.
        _root.DataContext = this;

        // SetCurrentValue keeps a two-way binding from the parent intact, unlike a local assignment.
        SetCurrentValue(SelectedItemsProperty, new ObservableCollection<SearchModel>());

        // Loaded builds the search pipeline and reconciles state; Unloaded tears both down, and a
        // later reload builds them again.
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    /// <summary>
    /// State bound by the template; the class-level INotifyPropertyChanged attribute and
    /// ObservableProperty generate the notifying properties and the partial On…Changed hooks used
    /// below.
    /// </summary>
    [ObservableProperty] private bool _isSearching;
    [ObservableProperty] private bool _showLoadingState;
    [ObservableProperty] private bool _showEmptyState;
    [ObservableProperty] private bool _isMaxReached;
    [ObservableProperty] private string? _maxReachedText;
    [ObservableProperty] private bool _hasSelection;
    [ObservableProperty] private bool _showClearAll;
    [ObservableProperty] private string? _selectedCountText;
    [ObservableProperty] private bool _showHeader;
    [ObservableProperty] private bool _isDropDownOpen;
    [ObservableProperty] private bool _isFieldActive;
    [ObservableProperty] private bool _hasValidationError;
    [ObservableProperty] private string? _errorText;
    [ObservableProperty] private bool _showError;
    [ObservableProperty] private string _searchText = string.Empty;
    /// <summary>
    /// Replaced wholesale by each search rather than edited in place, which is what makes
    /// OnItemsChanged fire per result set.
    /// </summary>
    [ObservableProperty] private ObservableCollection<SearchModel> _items = new();

    public ObservableCollection<SearchModel>? SelectedItems
    {
        get => (ObservableCollection<SearchModel>?)GetValue(SelectedItemsProperty);
        set => SetValue(SelectedItemsProperty, value);
    }

    public ISearchable? Source
    {
        get => (ISearchable?)GetValue(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public Action<SearchFilter>? Filter
    {
        get => (Action<SearchFilter>?)GetValue(FilterProperty);
        set => SetValue(FilterProperty, value);
    }

    public string? Label
    {
        get => (string?)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string? Hint
    {
        get => (string?)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    public int MinSelectedItems
    {
        get => (int)GetValue(MinSelectedItemsProperty);
        set => SetValue(MinSelectedItemsProperty, value);
    }

    public int MaxSelectedItems
    {
        get => (int)GetValue(MaxSelectedItemsProperty);
        set => SetValue(MaxSelectedItemsProperty, value);
    }

    public int MaxResults
    {
        get => (int)GetValue(MaxResultsProperty);
        set => SetValue(MaxResultsProperty, value);
    }

    /// <summary>
    /// Runs whenever a search installs a new result list, so the loading placeholder hides as soon
    /// as rows exist.
    /// </summary>
    partial void OnItemsChanged(ObservableCollection<SearchModel> value)
    {
        UpdateLoadingState();
    }

    /// <summary>
    /// Dismiss handlers live only while the popup is open.
    /// </summary>
    partial void OnIsDropDownOpenChanged(bool value)
    {
        if (value)
        {
            AttachDismissHandlers();
            return;
        }

        DetachDismissHandlers();
        // Clearing the highlight on close makes the next arrow press start fresh at the first or
        // last row in MoveHighlight.
        _results.SelectedIndex = -1;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // The ??= guard keeps a second Loaded without an Unloaded from subscribing twice. Skip(1)
        // drops the first emission. The throttle lambda opens the dropdown only if it is already
        // open or text remains, so clearing the box while closed still searches but does not pop
        // it open.
        _searchPipeline ??= this.OnChanged(v => v.SearchText)
            // Trim before comparing, whitespace-only edits skip search entirely.
            .Skip(1).Select(v => v?.Trim() ?? string.Empty).DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(_debounceMilliseconds), RxSchedulers.MainThreadScheduler)
            .Subscribe(() => RunSearch(IsDropDownOpen || !string.IsNullOrEmpty(SearchText)));

        // Selection changes before load were skipped, so reconcile here.
        OnSelectionMutated();
    }

    // Dispose the pipeline here, or a reload would subscribe a second time.
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Nulling the field lets the ??= in OnLoaded build a fresh pipeline on the next load.
        _searchPipeline?.Dispose();
        _searchPipeline = null;
        // Cancelling makes the running stream throw OperationCanceledException, which RunSearch
        // swallows.
        _searchCts?.Cancel();
        IsDropDownOpen = false;
        IsFieldActive = false;
        // Setting IsDropDownOpen to false detaches only when the value actually changes, so this
        // call covers the case where it was already closed.
        DetachDismissHandlers();
    }

    /// <summary>
    /// Flow: bump the generation, cancel the old query, show the loading state, stream results,
    /// then paint only if still current. Example: search A (generation 1) is running when B
    /// (generation 2) starts; A's loop breaks or is cancelled, and its finally sees 1 ≠ 2 and
    /// leaves IsSearching for B to clear.
    /// </summary>
    private async Task RunSearch(bool openDropDown)
    {
        // Snapshot a generation counter so a slow search can't paint over a newer one.
        ++_searchGeneration;

        var generation = _searchGeneration;

        // Cancel before dispose so the previous stream observes cancellation rather than a
        // disposed source.
        _searchCts?.Cancel();
        _searchCts?.Dispose();
        _searchCts = new CancellationTokenSource();
        var token = _searchCts.Token;

        // ShowEmptyState is reset so a previous "no results" message does not show while the new
        // query runs.
        IsSearching = true;
        ShowEmptyState = false;
        UpdateLoadingState();

        try
        {
            var items = new List<SearchModel>();
            var source = Source;
            if (source != null)
            {
                // Same trim at the query boundary, whitespace-only query is empty query.
                var query = SearchText?.Trim();
                // The generation check per item stops consuming a stale stream early even if the
                // source ignores the token.
                await foreach (var item in source.Search(v =>
                               {
                                   v.WithSearch(query).WithTake(MaxResults);
                                   Filter?.Invoke(v);
                               }).WithCancellation(token))
                    if (generation == _searchGeneration)
                        items.Add(item);
                    else
                        break;
            }

            // Drop late arrivals before paint.
            if (generation != _searchGeneration)
                return;

            // Marks each result by Id against the current picks so rows render checked; matching
            // is by Id, not by instance.
            foreach (var item in items)
                item.Selected = SelectedItems?.Any(v => v.Id == item.Id) ?? false;

            // A new collection, not Clear/Add, so OnItemsChanged fires once with the final list.
            Items = new ObservableCollection<SearchModel>(items);
            ShowEmptyState = items.Count == 0;
            // A fresh list invalidates any old highlight index.
            _results.SelectedIndex = -1;

            // Open only while the box still holds focus.
            if (openDropDown && _search_box.IsKeyboardFocused)
                IsDropDownOpen = true;
        }
        catch (OperationCanceledException)
        {
            // Swallowed: the next throttled emission owns the box state.
        }
        catch (Exception ex)
        {
            // Log the failure and fall back to the empty state.
            WpfLogger.Log(ex);
            // A stale failure must not wipe results a newer search may already have painted.
            if (generation == _searchGeneration)
            {
                Items = new ObservableCollection<SearchModel>();
                ShowEmptyState = true;
            }
        }
        finally
        {
            // Only the newest search may end the loading state; an older one finishing late would
            // otherwise hide a spinner that is still valid.
            if (generation == _searchGeneration)
            {
                IsSearching = false;
                UpdateLoadingState();
            }
        }
    }

    /// <summary>
    /// Decides add versus remove from the row's own Selected flag. Enter passes true so the query
    /// resets after a pick; a mouse click passes false so the typed query and its results stay.
    /// Clearing SearchText feeds the pipeline, which searches again if the trimmed text changed.
    /// </summary>
    private void ToggleItem(SearchModel? item, bool clearSearchText)
    {
        if (item == null)
            return;

        if (item.Selected == true)
            RemoveItem(item);
        else
            AddItem(item);

        if (clearSearchText)
            SearchText = string.Empty;
    }

    /// <summary>
    /// A silent no-op when the collection is null, when the Id is already present, or at the limit:
    /// with MaxSelectedItems 3 and 3 picks, a fourth is ignored and only IsMaxReached signals it.
    /// </summary>
    private void AddItem(SearchModel item)
    {
        var selected = SelectedItems;
        if (selected == null) return;

        // Already selected: only keep the flag in sync.
        if (selected.Any(v => v.Id == item.Id))
        {
            item.Selected = true;
            return;
        }

        if (MaxSelectedItems > 0 && selected.Count >= MaxSelectedItems)
            return;

        _touched = true;
        item.Selected = true;
        selected.Add(item);
    }

    /// <summary>
    /// Looks up the stored entry by Id and removes that instance, so a result row that is a
    /// different object with the same Id still removes the chip.
    /// </summary>
    private void RemoveItem(SearchModel item)
    {
        var selected = SelectedItems;
        if (selected == null) return;

        var match = selected.FirstOrDefault(v => v.Id == item.Id);
        if (match == null) return;

        _touched = true;
        item.Selected = false;
        selected.Remove(match);
    }

    // Single exit for every selection mutation. Reconcile, then derive everything from one read.
    private void OnSelectionMutated()
    {
        if (!IsLoaded) return;

        var selected = SelectedItems;
        foreach (var item in Items)
            item.Selected = selected?.Any(v => v.Id == item.Id) ?? false;

        var count = selected?.Count ?? 0;
        HasSelection = count > 0;
        // The clear-all button appears only with two or more picks.
        ShowClearAll = count > 1;
        IsMaxReached = MaxSelectedItems > 0 && count >= MaxSelectedItems;
        // Example: MaxSelectedItems 5 and 2 picks gives "2/5"; with no maximum it is just "2".
        SelectedCountText = MaxSelectedItems > 0 ? $"{count}/{MaxSelectedItems}" : $"{count}";

        UpdateHeaderVisibility();
        ValidateSelection();
    }

    // Header shows when there is a label or a selection.
    private void UpdateHeaderVisibility()
    {
        ShowHeader = !string.IsNullOrEmpty(Label) || HasSelection;
    }

    // Loading shows only while searching with nothing to display yet.
    private void UpdateLoadingState()
    {
        ShowLoadingState = IsSearching && Items.Count == 0;
    }

    /// <summary>
    /// The minimum check wins over the maximum. Example: MinSelectedItems 2 with 1 pick gives the
    /// formatted message with 2; MinSelectedItems 1 uses the singular text. A count above the
    /// maximum can only arrive through the bound collection, since AddItem refuses it.
    /// </summary>
    private void ValidateSelection()
    {
        var count = SelectedItems?.Count ?? 0;
        string? error = null;

        if (MinSelectedItems > 0 && count < MinSelectedItems)
            error = MinSelectedItems == 1
                ? R.At_least_one_item_must_be_selected
                : string.Format(R.At_least__0__items_must_be_selected, MinSelectedItems);
        else if (MaxSelectedItems > 0 && count > MaxSelectedItems)
            error = string.Format(R.Maximum__0__items_can_be_selected, MaxSelectedItems);

        // The binding is touched only when the message changes; the old error is cleared before a
        // new one is marked, so at most one stays on the binding.
        if (!Equals(error, _activeError))
        {
            EnsureValidationBinding();

            if (_activeError != null)
                Validation.ClearInvalid(_validationBinding!);

            if (error != null)
                Validation.MarkInvalid(_validationBinding!,
                    new ValidationError(new DataErrorValidationRule(), _validationBinding,
                        error, null));

            _activeError = error;
            HasValidationError = error != null;
            ErrorText = error;
        }

        // Recomputed on every call, because _touched can flip while the message stays the same.
        ShowError = HasValidationError && _touched;
    }

    // An invalid binding on this control lets the parent's error template show.
    private void EnsureValidationBinding()
    {
        // Created lazily, the first time a validation message changes.
        if (_validationBinding != null)
            return;

        // Binds the hidden property to itself on this control; its only purpose is a
        // BindingExpressionBase that Validation.MarkInvalid can flag, so Validation.HasError and
        // the error template apply to the control.
        var binding = new Binding("ValidationHelper")
            { Source = this, Mode = BindingMode.TwoWay, ValidatesOnDataErrors = true, NotifyOnValidationError = true };
        _validationBinding = BindingOperations.SetBinding(this, _validationHelperProperty, binding);
    }

    // Shared by focus, the chevron and the arrow keys.
    private void OpenDropDown()
    {
        // Without focus it only focuses the box; the keyboard-focus handler then calls back in
        // here with focus, so the open happens in that second call.
        if (!_search_box.IsKeyboardFocused)
        {
            _search_box.Focus();
            return;
        }

        IsFieldActive = true;

        if (IsDropDownOpen)
            return;

        IsDropDownOpen = true;

        // Reopening with existing results reuses them; a search runs only when the list is empty.
        if (Items.Count == 0)
            _ = RunSearch(true);
    }

    private void CloseDropDown()
    {
        IsDropDownOpen = false;
    }

    // Clicks elsewhere in the window, deactivation, moves and resizes close the popup.
    private void AttachDismissHandlers()
    {
        // Detaching first prevents double subscription if the popup reopens before a close was
        // handled.
        DetachDismissHandlers();

        _window = Window.GetWindow(this);
        if (_window == null)
            return;

        // Preview with handledEventsToo, so clicks handled by others still count.
        _window.AddHandler(PreviewMouseDownEvent, new MouseButtonEventHandler(Window_OnPreviewMouseDown), true);
        _window.Deactivated += Window_OnDismiss;
        _window.LocationChanged += Window_OnDismiss;
        _window.SizeChanged += Window_OnDismiss;
    }

    private void DetachDismissHandlers()
    {
        if (_window == null)
            return;

        // RemoveHandler matches the new delegate because delegates compare equal by target and
        // method.
        _window.RemoveHandler(PreviewMouseDownEvent, new MouseButtonEventHandler(Window_OnPreviewMouseDown));
        _window.Deactivated -= Window_OnDismiss;
        _window.LocationChanged -= Window_OnDismiss;
        _window.SizeChanged -= Window_OnDismiss;
        _window = null;
    }

    private void Window_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Anything outside the control closes the dropdown.
        if (e.OriginalSource is DependencyObject source && IsWithin(_root, source))
            return;

        CloseDropDown();
    }

    private void Window_OnDismiss(object? sender, EventArgs e)
    {
        CloseDropDown();
    }

    /// <summary>
    /// Wraps at both ends: with 3 rows, index 2 and Down gives (2+1+3)%3 = 0, and index 0 and Up
    /// gives (0−1+3)%3 = 2. Adding Count keeps the operand non-negative, since C# % keeps the sign
    /// of the dividend.
    /// </summary>
    private void MoveHighlight(int delta)
    {
        if (Items.Count == 0)
            return;

        var index = _results.SelectedIndex;

        index = index < 0
            // Down starts at the first row, Up at the last.
            ? delta > 0 ? 0 : Items.Count - 1
            : ((index + delta) + Items.Count) % Items.Count;

        _results.SelectedIndex = index;
        // Keeps the highlighted row visible when the list scrolls.
        _results.ScrollIntoView(_results.SelectedItem);
    }

    // Walk visual parents, falling back to logical ones so popup content counts as inside.
    private static bool IsWithin(DependencyObject root, DependencyObject? node)
    {
        while (node != null)
        {
            if (ReferenceEquals(node, root))
                return true;

            // VisualTreeHelper.GetParent accepts only visuals, so content elements such as text
            // runs go straight to their logical parent.
            node = node is Visual
                ? VisualTreeHelper.GetParent(node) ?? LogicalTreeHelper.GetParent(node)
                : LogicalTreeHelper.GetParent(node);
        }

        return false;
    }

    /// <summary>
    /// Also fires for the empty collection set in the constructor; OnSelectionMutated returns early
    /// there because the control is not loaded yet.
    /// </summary>
    private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not SearchableMultiSelectComboBox xControl)
            return;

        if (e.OldValue is ObservableCollection<SearchModel> oldCollection)
            oldCollection.CollectionChanged -= xControl.SelectedItems_OnCollectionChanged;

        if (e.NewValue is ObservableCollection<SearchModel> newCollection)
            newCollection.CollectionChanged += xControl.SelectedItems_OnCollectionChanged;

        xControl.OnSelectionMutated();
    }

    // Limits may change after binding, so re-derive the text and the state.
    private static void OnLimitsChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
    {
        if (d is not SearchableMultiSelectComboBox xControl)
            return;

        // The text is derived here rather than in the template, so it follows limit changes made
        // after binding.
        xControl.MaxReachedText = xControl.MaxSelectedItems > 0
            ? string.Format(R.Maximum__0__items_can_be_selected, xControl.MaxSelectedItems)
            : null;

        xControl.OnSelectionMutated();
    }

    private static void OnLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs a)
    {
        if (d is SearchableMultiSelectComboBox xControl)
            xControl.UpdateHeaderVisibility();
    }

    private void SelectedItems_OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs a)
    {
        OnSelectionMutated();
    }

    private void SearchBox_OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        OpenDropDown();
    }

    // A mouse pick inside the popup steals focus from the TextBox, do not let that look like a tab-out.
    private void SearchBox_OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        if (e.NewFocus is DependencyObject focus && (IsWithin(_root, focus) || IsWithin(_popup.Child, focus)))
            return;

        // Focus truly left the control, so the field is deactivated and the popup closed.
        IsFieldActive = false;
        CloseDropDown();
    }

    private void SearchBox_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            // The first arrow press opens the popup; later presses move the highlight. Both are
            // marked handled so the TextBox caret does not move.
            case Key.Down or Key.Up:
                if (!IsDropDownOpen)
                {
                    OpenDropDown();
                    e.Handled = true;
                }
                else
                {
                    MoveHighlight(e.Key == Key.Down ? 1 : -1);
                    e.Handled = true;
                }

                break;

            case Key.Enter:
                if (IsDropDownOpen)
                {
                    // Toggles the highlighted row and clears the query. When the popup is closed,
                    // Enter is left unhandled and passes on.
                    if (_results.SelectedItem is SearchModel model)
                        ToggleItem(model, true);
                    e.Handled = true;
                }

                break;

            case Key.Escape:
                // Escape works in two steps: the first closes the popup, a second clears the text.
                if (IsDropDownOpen)
                {
                    CloseDropDown();
                    e.Handled = true;
                }
                else if (!string.IsNullOrEmpty(SearchText))
                {
                    SearchText = string.Empty;
                    e.Handled = true;
                }

                break;

            case Key.Back:
                // Backspace in an empty box removes the last chip.
                if (string.IsNullOrEmpty(SearchText) && SelectedItems?.Count > 0)
                {
                    // Index ^1 is the most recently added pick, the last chip.
                    RemoveItem(SelectedItems[^1]);
                    e.Handled = true;
                }

                break;

            case Key.Tab:
                // Not marked handled, so focus still moves to the next control.
                CloseDropDown();
                break;
        }
    }

    private void Field_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        _search_box.Focus();
        // The caret goes to the end so typing continues after any existing text; handling the
        // click stops it from reaching other elements.
        _search_box.CaretIndex = _search_box.Text?.Length ?? 0;
        e.Handled = true;
    }

    private void Chevron_OnClick(object sender, RoutedEventArgs e)
    {
        if (IsDropDownOpen)
            CloseDropDown();
        else
            OpenDropDown();
    }

    private void Row_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // Tunnel preempts the inner checkbox so one press toggles once. Focus stays in the TextBox.
        if (sender is not ListBoxItem listBoxItem || listBoxItem.DataContext is not SearchModel item)
            return;

        e.Handled = true;
        ToggleItem(item, false);
    }

    private void ChipDelete_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement element || element.DataContext is not SearchModel item)
            return;

        RemoveItem(item);
        // Focus returns to the box so keyboard use continues after a chip is removed with the
        // mouse.
        _search_box.Focus();
    }

    private void ClearAll_OnClick(object sender, RoutedEventArgs e)
    {
        var selected = SelectedItems;
        if (selected is not { Count: > 0 })
            return;

        // Flags are cleared on the chip instances first, because OnSelectionMutated re-flags only
        // rows in Items; Clear then raises a single change that triggers one re-derivation.
        _touched = true;
        foreach (var item in selected)
            item.Selected = false;

        selected.Clear();
        _search_box.Focus();
    }
}
