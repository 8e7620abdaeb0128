/*
 * Code-behind for a card that lets the user pick one of a student's terms or falls back to the
 * last three months, writing the chosen range into the view model. Setting StudentId stores the id
 * on the dispatcher and, the first time only, loads that student's terms into the selector.
 * Picking a term fetches it and copies its dates. DateSelectionChanged is raised when the view
 * model's UxState settles on any value other than DataFetch. The date properties forward straight
 * to the view model, so one must be assigned.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.UI.Desktop.Views.Students;

public partial class MarksCard : IViewFor<MarksCardViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(MarksCardViewModel), typeof(MarksCard), new PropertyMetadata(null));

    private bool _isHit;

    public MarksCard()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // A DataContext of any other type sets ViewModel to null.
        DataContextChanged += (_, _) => ViewModel = DataContext as MarksCardViewModel;
        
        // Skip(1) drops the value emitted on subscription. Throttle waits for one quiet second on
        // the UI thread, so a burst of state changes raises at most one event.
        this.WhenAnyValue(e => e.ViewModel.UxState)
            .Skip(1)
            .Throttle(TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
            .Subscribe((_) =>
            {
                if (ViewModel != null && ViewModel.UxState!=UxState.DataFetch)
                {
                    // The sender is the student id, not the control.
                    DateSelectionChanged?.Invoke(StudentId,EventArgs.Empty);
                }
            });
    }

    public event EventHandler DateSelectionChanged;
    
    private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
    {
        if (ViewModel == null)
        {
            return;
        }
        // The selected value is a term id, because the selector's keys are the Id values set in
        // StudentId.
        var item = await App.Get<TermClient>()
            .ByIdAsync(new(_list_selector.SelectedValue.ToString()));
        if (item != null)
        {
            ViewModel.StartOn = item.StartOn.LocalDateTime();
            // The end is capped at now, so a term ending next month yields an end of today.
            ViewModel.EndsOn = item.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : item.EndsOn.LocalDateTime();
        }
        else
        {
            ViewModel.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }
    }

    public Id StudentId
    {
        get => ViewModel?.StudentId ?? default;
        set
        {
            // The setter returns before this runs. If ViewModel is still null then, the id is
            // dropped.
            _ = Dispatcher.InvokeAsync(async () =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                ViewModel.StudentId = value;

                // _isHit limits the term lookup to the first id assigned. Later ids take the true
                // branch.
                switch (_isHit)
                {
                    case false:
                    {
                        _isHit = true;
                        var items = await App.Get<TermClient>().ByStudent(value)
                            .ToListAsync();
                        if (items.Count > 0)
                        {
                            // Each entry's label is the term name followed by its start year in
                            // parentheses.
                            _list_selector.ItemsSource = items.ToObservableDictionary(a => a.Id,
                                a => $"{a.Name} ({a.StartOn.LocalDateTime().Year})");
                            _list_selector.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            _list_selector.Visibility = Visibility.Hidden;
                            StartOn = DateTime.Now.AddMonths(-3);
                            EndsOn = DateTime.Now;
                        }

                        break;
                    }
                    case true:
                        _list_selector.Visibility = Visibility.Hidden;
                        StartOn = DateTime.Now.AddMonths(-3);
                        EndsOn = DateTime.Now;
                        break;
                }
            });
        }
    }

    public DateTime StartOn
    {
        // Assumes ViewModel is set. Without one, both accessors dereference null.
        get => ViewModel.StartOn;
        set => ViewModel.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;
        set => ViewModel.EndsOn = value;
    }

    public MarkClient Client
    {
        set => DataContext = new MarksCardViewModel();
    }

    public void Refresh() => ViewModel?.Refresh();

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a MarksCardViewModel throws InvalidCastException.
        set => ViewModel = (MarksCardViewModel)value;
    }

    public MarksCardViewModel ViewModel
    {
        get => (MarksCardViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
