/*
 * Shows one class group at a time. Selecting a group in the tree pushes its id into the four tab
 * panes, then loads the group to set the title and the campaign list. Selecting a campaign pushes
 * that id into the campaign-scoped panes. The constructor queues service setup and the first tree
 * refresh on the dispatcher.
 */
using System.Reactive.Linq;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Spaces.StudySpace;

/// <summary>
///     Interaction logic for GroupsView.xaml
/// </summary>
internal partial class GroupsView
{
    /// <summary>
    /// Holds the last group loaded; its section id decides whether the campaign list must be
    /// reloaded.
    /// </summary>
    private GroupModel _group = new()
    {
        Id   = Id.Empty,
        SectionId = Id.Empty
    };

    public GroupsView()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        Dispatcher.InvokeAsync(() =>
        {
            _enrolls.LoadServices();
            _disciplines.Client  = App.Get<CourseClient>();
            _invoices.Client     = App.Get<BillingPlanClient>();
            _attendance.Client   = App.Get<AssiduityClient>();
            _groups.Refresh();
        });
    }

    private void _campaigns_OnOnSelectionChanged(object sender, EventArgs e)
    {
        // The selector passes the chosen campaign key as sender; the disciplines pane is not
        // campaign-scoped, so it is left out.
        if (sender == null) return;

        var type = (Id) sender;

        _attendance.CampaignId = type;
        _invoices.CampaignId   = type;
        _enrolls.CampaignId    = type;
    }

    private async void _groups_OnGroupSelectionChanged(object sender, GroupModel groupItem)
    {
        if (sender == null) return;

        _enrolls.GroupId = groupItem?.Id ?? Id.Empty;
        _invoices.GroupId = groupItem?.Id ?? Id.Empty;
        _disciplines.GroupId = groupItem?.Id ?? Id.Empty;
        _attendance.GroupId = groupItem?.Id ?? Id.Empty;

        // The panes were already reset to an empty id above, so a cleared selection leaves them
        // empty and skips the lookups.
        if (groupItem?.Id is not {IsEmpty: false}) return;

        var item = await App.Get<GroupClient>().ByIdAsync(groupItem.Id);

        if (item != null)
        {
            _title_text.Text = $"{item.Name} - {(await App.Get<TrackClient>().ByIdAsync(item.TrackId).NoThrow())?.Name}";

            // Groups in the same section keep the current campaign list; only a section change
            // refetches it.
            if (item.SectionId != _group.SectionId)
                _academics.ItemsSource = (await App.Get<GroupClient>().Campaigns(item.Id).ToListAsync())
                   .ToObservableDictionary(a => a.Id, a => a.Name);

            _group = item;
        }
    }
}
