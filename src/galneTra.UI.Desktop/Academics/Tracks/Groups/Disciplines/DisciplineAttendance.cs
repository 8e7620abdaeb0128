/*
 * Shows attendance for a discipline over a date range, with the discipline id and the dates stored
 * on a view model. Setting Client creates a view model as DataContext, and DataContextChanged
 * copies it into the ViewModel dependency property. Client must therefore be set before the
 * forwarding properties are used. Setting CampaignId loads that campaign's terms into a selector.
 * Choosing a term sets the range to the term's dates, capped at the current time.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
namespace galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;

public partial class DisciplineAttendance : IViewFor<DisciplineAttendanceViewModel>, IRefresh
{
    /// <summary>
    /// Like StartOn and EndsOn, this throws NullReferenceException while no view model is set.
    /// </summary>
    public Id DisciplineId
    {
        get => ViewModel.DisciplineId;
        set => ViewModel.DisciplineId = value;
    }

    public DateTime StartOn
    {
        get => ViewModel.StartOn;
        set => ViewModel.StartOn = value;
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;
        set => ViewModel.EndsOn = value;
    }

    /// <summary>
    /// Write-only; each assignment starts an asynchronous load whose dictionary maps term id to
    /// term name.
    /// </summary>
    public Id CampaignId
    {
        set
        {
            Dispatcher.InvokeAsync(new Action(async () =>
            {
                _terms.ItemsSource = (await App.Get<CampaignClient>().Terms(value).ToListAsync()).ToObservableDictionary(t => (object)t.Id, t => t.Name);
            }));

        }
    }
    
    public DisciplineAttendance()
    {
        InitializeComponent();
        this.TrackPageView();
        // A DataContext of any other type leaves ViewModel null.
        DataContextChanged += (_,_) =>
        {
            ViewModel = DataContext as DisciplineAttendanceViewModel;
        };
    }

    private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
    {
       
        // A cleared selection leaves the current range unchanged.
        if (_terms.SelectedValue is null)
            return;

        // The selected value is the term id key, rebuilt into an Id from its string form.
        var term = await App.Get<TermClient>().ByIdAsync(new (_terms.SelectedValue.ToString()));
        if (term is not null)
        {
            // Each bound is clamped to now: a term ending next month gives EndsOn equal to now.
            ViewModel.StartOn = term.StartOn.LocalDateTime() > DateTime.Now? DateTime.Now : term.StartOn.LocalDateTime();
            ViewModel.EndsOn = term.EndsOn.LocalDateTime() > DateTime.Now? DateTime.Now : term.EndsOn.LocalDateTime();
        }
        else
        {
            // Fallback when the term is not found: the last three months up to now.
            ViewModel.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }
    }

    /// <summary>
    /// Each assignment replaces the view model, discarding any id and range already set.
    /// </summary>
    public AssiduityClient Client { set => DataContext = new DisciplineAttendanceViewModel(value); }

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(DisciplineAttendanceViewModel), typeof(DisciplineAttendance));

    public DisciplineAttendanceViewModel ViewModel
    {
        get => (DisciplineAttendanceViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    /// <summary>
    /// Setting a value of another type throws InvalidCastException.
    /// </summary>
    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (DisciplineAttendanceViewModel)value;
    }

    public void Refresh()
    {
        // Does nothing before a view model exists.
        ViewModel?.Refresh();
    }
}
