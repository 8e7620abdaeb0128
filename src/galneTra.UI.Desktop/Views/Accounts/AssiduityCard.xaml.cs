/*
 * Lets the user choose an academic term or a date range and keeps the view model's StartOn and
 * EndsOn in step with that choice. Setting OwnerId fills the term list once with that owner's
 * terms and sets a default range of the last three months. Picking a term loads it by Id and
 * copies its dates into the view model. Setting Client creates the view model, which
 * DataContextChanged then assigns to ViewModel. Changes to UxState are throttled and raised as
 * DateSelectionChanged together with the OwnerId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using ReactiveUI;
using System.Diagnostics.CodeAnalysis;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Windows;
using galneTra.Platform.Standard.Constructs;
using System.Windows.Controls;
using galneTra.Platform.Standard.Extensions;
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.App.Sdk.Evaluations;
using galneTra.UI.Desktop.ViewModels;
namespace galneTra.UI.Desktop.Views.Accounts;

[ExcludeFromCodeCoverage]
public partial class AssiduityCard :
    UserControl,
    IViewFor<AssiduityCardViewModel>,
    IRefresh
{
    #region events 
    public event EventHandler<Id>? DateSelectionChanged;

    private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
    {
        if (_terms.SelectedValue is null)
            return;

        // The term's end is capped at now: a term ending next month gives the range start-of-term
        // to today, while a finished term keeps its own end; a null term falls back to the last
        // three months.
        App.Run(App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString())), term =>
        {
            if (ViewModel is null) return;
            if (term != null)
            {
                ViewModel.StartOn = term.StartOn.LocalDateTime();
                ViewModel.EndsOn = term.EndsOn.LocalDateTime() > DateTime.Now
                    ? DateTime.Now
                    : term.EndsOn.LocalDateTime();
            }
            else (ViewModel.StartOn, ViewModel.EndsOn) = (DateTime.Now.AddMonths(-3), DateTime.Now);
        });
    }
    #endregion

    #region props
    public Id OwnerId
    {
        get => ViewModel?.OwnerId ?? Id.Empty;
        set => Dispatcher.InvokeAsync(() =>
        {
            if (ViewModel is null) return;
            ViewModel.OwnerId = value;
            // The list is filled only once, so setting OwnerId again changes the view model's
            // owner but keeps the earlier terms.
            if (_terms.ItemsSource?.Count() > 0) return;
            _terms.ItemsSource = new ObservableDictionary<object, string>();
            // Each term is added as an Id-to-Name entry; the last callback sets the default range
            // and hides the selector when the owner has no terms.
            App.Run(() => App.Get<TermClient>().ByStudent(ViewModel.OwnerId),
                (item) => ((IDictionary<object, string>?)_terms.ItemsSource)?.Add(item.Id, item.Name),
                () =>
                {
                    _terms.ItemsSource = _terms.ItemsSource;
                    StartOn = DateTime.Now.AddMonths(-3);
                    EndsOn = DateTime.Now;
                    if (!_terms.ItemsSource.Any()) _terms.Visibility = Visibility.Collapsed;
                });
        });
    }

    /// <summary>
    /// Read only when Client is set, so it must be assigned before Client to take effect.
    /// </summary>
    public bool IsStudent { get; set; }

    public DateTime StartOn
    {
        // Without a view model the getters return DateTime.MinValue and the setters do nothing.
        get => ViewModel?.StartOn ?? DateTime.MinValue;
        set { if (ViewModel != null) ViewModel.StartOn = value; }
    }

    public DateTime EndsOn
    {
        get => ViewModel?.EndsOn ?? DateTime.MinValue;
        set { if (ViewModel != null) ViewModel.EndsOn = value; }
    }

    public AssiduityClient Client { set => DataContext = new AssiduityCardViewModel(value, IsStudent); }

    #endregion

    #region interfaces
    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region IViewFor
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AssiduityCardViewModel?)value;
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(AssiduityCardViewModel), typeof(AssiduityCard), new PropertyMetadata(null));

    public AssiduityCardViewModel? ViewModel
    {
        get => (AssiduityCardViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    #endregion
    #endregion
}

public partial class AssiduityCard
{
    public AssiduityCard()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        DataContextChanged += (_, _) => ViewModel = DataContext as AssiduityCardViewModel;
        // Skip(1) drops the value WhenAnyValue emits on subscription, and Throttle forwards a
        // change only after UxState has stayed unchanged for one second.
        Observable
            .Throttle(Observable.Skip(this.WhenAnyValue(e => e.ViewModel.UxState), 1), TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
            .Subscribe(_ => Dispatcher.InvokeAsync(() =>
            {
                // An Idle state raises no event.
                if (ViewModel != null && ViewModel.UxState != UxState.Idle)
                    DateSelectionChanged?.Invoke(this, OwnerId);
            }));
    }
}
