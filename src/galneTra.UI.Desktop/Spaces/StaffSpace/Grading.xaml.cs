/*
 * Builds the grading page in the same way as the attendance page, but the events list shows exams
 * only. A chosen exam passes only its id to the marking view. Choosing a campaign narrows the
 * listed exams to a range that ends no later than today.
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
/// Interaction logic for Grading.xaml
/// </summary>
internal partial class Grading
{
    public Grading(Id staffId)
    {
        this.InitializeComponent();
        this.TrackPageView();

        _events_view.StaffId = staffId;
        // Only exam events are listed on this page; the attendance page leaves this flag unset.
        _events_view.ShowExamsOnly = true;

        _academics.ItemsSource = new ObservableDictionary<object, string>();
        App.Run(() => App.Get<CampaignClient>().All(
                e => e.SchoolId = App.Settings.Account.SchoolId,
                e => e.StartOn = DateTime.Now),
            a => _academics.ItemsSource.Add(a, a.Name));
    }

    private void _events_OnSessionSelectionChanged(object sender, EventArgs e)
    {
        if (sender is not ScheduleEvent a) return;
        _marking_view.EventId = a.Id;
    }

    private async void _ACADEMICS_OnOnSelectionChanged(object sender, EventArgs e)
    {
        // With no campaign chosen, the list covers the last three months up to now.
        if (sender is not CampaignModel a)
        {
            _events_view.StartOn = DateTime.Now.AddMonths(-3);
            _events_view.EndsOn = DateTime.Now;
            return;
        }

        // For example, a campaign that started last year and ends next month gives its own start,
        // with now as the end.
        _events_view.StartOn = a.StartOn.LocalDateTime() < DateTime.Now
            ? a.StartOn.LocalDateTime()
            : DateTime.Now.AddMonths(-3);
        _events_view.EndsOn = a.EndsOn.LocalDateTime() < DateTime.Now ? a.EndsOn.LocalDateTime() : DateTime.Now;
    }
}
