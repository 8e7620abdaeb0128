/*
 * Date-range card over an AssiduityCardViewModel that offers the owner's terms as presets and
 * reports each range change through DateSelectionChanged. Setting Client builds the view model,
 * which reaches ViewModel through the DataContextChanged handler. Setting OwnerId then loads the
 * terms once and picks a starting range. StartOn, EndsOn and the term selector all write into the
 * shared view model, and the selector finds its term's dates in the set of loaded terms.
 */
using System;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using System.Windows;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Accounts;

public partial class AssiduityCard : IViewFor<AssiduityCardViewModel>, IRefresh
{
    /// <summary>
    /// Holds the loaded terms so that the selector's chosen id can be mapped back to that term's
    /// dates.
    /// </summary>
    private readonly HashSet<TermModel> _termItems = [];
    public event EventHandler<Id>? DateSelectionChanged;

    public Id OwnerId
    {
        get => ViewModel?.OwnerId ?? Id.Empty;
        set
        {
            Dispatcher.InvokeAsync(() =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                ViewModel.OwnerId = value;

                // Terms load only on the first owner set; later sets update OwnerId but leave the
                // terms untouched and raise no event from here.
                if (_terms.ItemsSource?.Count() > 0)
                {
                    return;
                }

                _terms.ItemsSource = new();
                _termItems.Clear();

                App.Run(() => App
                        .Get<TermClient>()
                        .Query(e => e.StudentId = ViewModel.OwnerId)
                    , item =>
                    {
                        _terms.ItemsSource?.Add(item.Id, item.Name);
                        _termItems.Add(item);
                    }, () =>
                    {
                        // Runs after the query completes. Setting StartOn and EndsOn each raises
                        // DateSelectionChanged, so together with the explicit call below,
                        // listeners get three events. With no term covering now, the range starts
                        // one month before today. Otherwise it starts at the start of the
                        // earliest-ending current term. Either way it ends at the end of today.
                        _terms.ItemsSource = _terms.ItemsSource;

                        var lastTerm =
                            _termItems
                                .OrderBy(e => e.EndsOn)
                                .FirstOrDefault(e => e.StartOn <= DateTime.Now && e.EndsOn >= DateTime.Now);

                        if (lastTerm is null)
                        {
                            StartOn = DateTime.Today.AddMonths(-1);
                            EndsOn = DateTime.Today.EndOfDay();
                        }
                        else
                        {
                            StartOn = lastTerm.StartOn.GetValueOrDefault();
                            EndsOn = DateTime.Today.EndOfDay();
                        }

                        if (!_terms.ItemsSource.Any())
                        {
                            _terms.Visibility = Visibility.Collapsed;
                        }

                        DateSelectionChanged?.Invoke(this, value);
                    });
            });
        }
    }

    public bool IsStudent { get; set; }
    
    public DateTime StartOn
    {
        get => ViewModel?.StartOn ?? DateTime.Today.AddMonths(-1);
        set
        {
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.StartOn = value;
            DateSelectionChanged?.Invoke(this, ViewModel.OwnerId);
        }
    }

    public DateTime EndsOn
    {
        get => ViewModel?.EndsOn ?? DateTime.Today.EndOfDay();
        set
        {
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.EndsOn = value;
            DateSelectionChanged?.Invoke(this, ViewModel.OwnerId);
        }
    }

    /// <summary>
    /// IsStudent is read here, so it must be set before Client for the new view model to receive
    /// it.
    /// </summary>
    public AssiduityClient Client
    {
        set => DataContext = new AssiduityCardViewModel(value, IsStudent);
    }

    public void Refresh() => ViewModel?.Refresh();

    public AssiduityCard()
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        DataContextChanged += (_, _) => ViewModel = DataContext as AssiduityCardViewModel;
    }

    private async void OnSelectionChanged(object sender, EventArgs a)
    {
        if (ViewModel == null)
        {
            return;
        }

        // Selected values are term ids. A match uses the term's local dates with the end capped at
        // now, so a term still running ends the range at the current time. No match falls back to
        // the last three months. View model properties are set directly, so only one event fires.
        var currentTerm =
            _termItems
                .FirstOrDefault(e => e.Id == new Id(_terms.SelectedValue.ToString()!));

        if (currentTerm is not null)
        {
            ViewModel.StartOn = currentTerm.StartOn.LocalDateTime();
            ViewModel.EndsOn = currentTerm.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : currentTerm.EndsOn.LocalDateTime();
        }
        else
        {
            ViewModel.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }
        DateSelectionChanged?.Invoke(this, ViewModel.OwnerId);
    }

    #region ViewModel

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AssiduityCardViewModel)value;
    }

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(AssiduityCardViewModel), typeof(AssiduityCard), new PropertyMetadata(null));

    public AssiduityCardViewModel? ViewModel
    {
        get => (AssiduityCardViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    #endregion
}
