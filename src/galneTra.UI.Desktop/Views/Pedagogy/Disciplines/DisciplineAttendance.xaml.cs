/*
 * Shows one subject's attendance between two dates. The control takes its view model from
 * DataContext through a dependency property. Setting Client builds that view model, which fires
 * DataContextChanged. Setting CampaignId fills the term list, and choosing a term moves the start
 * and end dates to that term's bounds, never later than now.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Definition.Shared;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Request;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines;

/// <summary>
/// Interaction logic for DisciplineAttendance.xaml
/// </summary>
public partial class DisciplineAttendance : UserControl, IViewFor<DisciplineAttendanceViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(DisciplineAttendanceViewModel), typeof(DisciplineAttendance), new PropertyMetadata(null));

    public DisciplineAttendance()
    {
        InitializeComponent();

        //Event
        Tracky.TrackPageView(this);

        // Keeps ViewModel in step with DataContext; it becomes null if the context is any other
        // type.
        DataContextChanged += (_,_) => ViewModel = DataContext as DisciplineAttendanceViewModel; 
    }

    private async void _LIST_SELECTOR_OnOnSelectionChanged(object? sender, EventArgs e)
    {
        if (_terms.SelectedValue is null)
            return;

        // SelectedValue is the term id, because the term list is keyed by id with the name shown.
        var term = await App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString()));

        if (term != null)
        {
            // A term that starts in the future gives a start of now; a term ending next month
            // gives an end of now.
            ViewModel!.StartOn = term.StartOn.LocalDateTime() > DateTime.Now ? DateTime.Now : term.StartOn.LocalDateTime();
            ViewModel.EndsOn = term.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : term.EndsOn.LocalDateTime();
        }
        else
        {
            // With no term found, the range falls back to the last three months up to now.
            ViewModel!.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }
    }

    public DisciplineAttendanceViewModel? ViewModel
    {
        get => (DisciplineAttendanceViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (DisciplineAttendanceViewModel?)value;
    }

    /// <summary>
    /// These forwarding properties dereference ViewModel, so Client must be set before any of them
    /// is used.
    /// </summary>
    public Id DisciplineId
    {
        get => ViewModel!.DisciplineId;
        set => ViewModel!.DisciplineId = value;
    }

    public DateTime StartOn
    {
        get => ViewModel!.StartOn;
        set => ViewModel!.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel!.EndsOn;
        set => ViewModel!.EndsOn = value;
    }

    public Id CampaignId
    {
        // Write-only: each assignment reloads the terms of that campaign on the dispatcher.
        set => Dispatcher.InvokeAsync(async () =>
        {
            _terms.ItemsSource = (await App.Get<CampaignClient>().Terms(value).ToListAsync()).ToObservableDictionary(t => (object) t.Id, t => t.Name);
        });
    }

    public AssiduityClient Client
    {
        // Replacing DataContext creates a fresh view model, dropping any dates or subject id
        // already set.
        set => DataContext = new DisciplineAttendanceViewModel(value);
    }

    public void Refresh() => ViewModel?.Refresh();
}
