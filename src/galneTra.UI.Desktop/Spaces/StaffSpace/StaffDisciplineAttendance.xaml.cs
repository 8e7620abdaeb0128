/*
 * Lets a staff member pick a term and a date range for discipline attendance, all held by a
 * StaffDisciplineAttendanceViewModel. The model is built only when Client is assigned, which
 * replaces DataContext and, through the DataContextChanged handler, ViewModel. The other
 * properties dereference ViewModel, so Client must be set first. CampaignId loads the campaign's
 * terms into the selector, and choosing a term sets the range shown by the two date pickers.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using JetBrains.Annotations;
using ReactiveUI;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
/// Interaction logic for StaffDisciplineAttendance.xaml
/// </summary>
[UsedImplicitly]
public partial class StaffDisciplineAttendance : IViewFor<StaffDisciplineAttendanceViewModel>
{
    public StaffDisciplineAttendance()
    {
        this.InitializeComponent();
        this.TrackPageView();
        
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as StaffDisciplineAttendanceViewModel;
        };
    }

    private async void _LIST_SELECTOR_OnOnSelectionChanged(object sender, EventArgs e)
    {
        if (_terms.SelectedValue is null)
            return;

        // The selector's keys are term Ids, so the selected value is turned back into an Id
        // through its string form.
        var a = await App.Get<TermClient>().ByIdAsync(new Id(_terms.SelectedValue.ToString()));
        if (a != null)
        {
            // Both ends are clamped to now. For a term that is under way, the start is kept and
            // the end becomes today. A term that has not yet begun gives now for both.
            ViewModel.StartOn = a.StartOn.LocalDateTime() > DateTime.Now ? DateTime.Now : a.StartOn.LocalDateTime();
            ViewModel.EndsOn = a.EndsOn.LocalDateTime() > DateTime.Now ? DateTime.Now : a.EndsOn.LocalDateTime();
        }
        else
        {
            // When no term is found, the range falls back to the last three months.
            ViewModel.StartOn = DateTime.Now.AddMonths(-3);
            ViewModel.EndsOn = DateTime.Now;
        }
    }

    #region Properties
    
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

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

    public Id CampaignId
    {
        // The term list is fetched asynchronously and materialised with ToListAsync before being
        // assigned to the selector on the dispatcher.
        set => Dispatcher.InvokeAsync(async () => _terms.ItemsSource =
            (await App.Get<CampaignClient>().Terms(value).ToListAsync())
            .ToObservableDictionary(e => (object)e.Id, e => e.Name));
    }

    public AssiduityClient Client { set => DataContext = new StaffDisciplineAttendanceViewModel(value); }
    
    #endregion

    public async void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region IViewFor

    object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (StaffDisciplineAttendanceViewModel)value; }
    
    public StaffDisciplineAttendanceViewModel ViewModel
    {
        get => (StaffDisciplineAttendanceViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(StaffDisciplineAttendanceViewModel), typeof(StaffDisciplineAttendance));

    #endregion
}
