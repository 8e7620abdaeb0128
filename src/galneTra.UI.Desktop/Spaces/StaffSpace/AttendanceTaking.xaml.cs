/*
 * Builds the attendance page. The events list is pointed at the given staff member, and the year
 * selector is filled with campaigns. Choosing a campaign narrows the events to a range that ends
 * no later than today. Choosing a session passes its id and date to the attendants view.
 */
using galneTra.App.Sdk.Campaigns;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
/// Interaction logic for AttendanceTaking.xaml
/// </summary>
internal partial class AttendanceTaking
{
    public AttendanceTaking(Id staffId)
    {
        this.InitializeComponent();
        this.TrackPageView();
        
        _events_view.StaffId = staffId;

        _academics.ItemsSource = new ObservableDictionary<object, string>();
        // Each campaign is added keyed by the model itself and labelled with its name.
        App.Run(() => App.Get<CampaignClient>().All(
                e => e.SchoolId = App.Settings.Account.SchoolId,
                e => e.StartOn = DateTime.Now),
            a => _academics.ItemsSource.Add(a, a.Name));
    }

    private void _events_OnSessionSelectionChanged(object sender, EventArgs a)
    {
        if (sender is not ScheduleEvent e) return;
        _attendants_view.EventId = e.Id;
        _attendants_view.EventDate = e.EventDate;
    }

    private async void _campaign_OnSelectionChanged(object sender, EventArgs e)
    {
        // With no campaign chosen, the list covers the last three months up to now.
        if (sender is not CampaignModel a)
        {
            _events_view.StartOn = DateTime.Now.AddMonths(-3);
            _events_view.EndsOn = DateTime.Now;
            return;
        }
        
        // A start already in the past is kept, and a future start falls back to three months ago.
        // An end in the future becomes now.
        _events_view.StartOn = a.StartOn.LocalDateTime() < DateTime.Now ? a.StartOn.LocalDateTime() : DateTime.Now.AddMonths(-3);
        _events_view.EndsOn = a.EndsOn.LocalDateTime() < DateTime.Now ? a.EndsOn.LocalDateTime() : DateTime.Now;
    }
}
