/*
 * Code-behind for the groups page, linking a group list and a campaign picker to the _enrolls,
 * _disciplines, _invoices and _attendance panels. The constructor queues panel setup on the
 * dispatcher and refreshes the group list. A campaign pick sets the campaign id on three panels; a
 * group pick sets the group id on all four, fetches the group for the title, and reloads campaigns
 * when its section differs from that of _group, the last fetched group.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Academics.Tracks.Groups;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Finances;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;

namespace galneTra.UI.Desktop.Workspaces.Study;

/// <summary>
/// Interaction logic for GroupsView.xaml
/// </summary>
public partial class GroupsView : Page
{
    #region Fields

    /// <summary>
    /// Starts with empty ids so that a first group with a non-empty section id differs from it and
    /// loads campaigns.
    /// </summary>
    private GroupModel _group = new()
    {
        Id = Id.Empty,
        SectionId = Id.Empty
    };

    #endregion Fields

    #region Constructors

    public GroupsView()
    {
        InitializeComponent();
        this.TrackPageView<GroupsView>();

        // Fire-and-forget initialization on UI dispatcher.
        Dispatcher.InvokeAsync(() =>
        {
            _enrolls.LoadServices();
            _disciplines.Client = App.Get<CourseClient>();
            _invoices.Client = App.Get<GroupPaymentPlanClient>();
            _attendance.Client = App.Get<AssiduityClient>();
            _groups.Refresh();
        });
    }

    #endregion Constructors

    #region Methods

    private void _campaigns_OnOnSelectionChanged(object? sender, EventArgs e)
    {
        if (sender is null)
        {
            return;
        }

        // The sender is the selected campaign id itself, cast to Id; a null sender leaves the
        // panels unchanged.
        _enrolls.CampaignId = _invoices.CampaignId = _attendance.CampaignId = (Id) sender;
    }

    private async void _groups_OnGroupSelectionChanged(object? sender, GroupModel? groupItem)
    {
        if (sender is null)
        {
            return;
        }

        // All four panels are updated before the early returns below, so clearing the selection
        // sets them to Id.Empty.
        _enrolls.GroupId = _disciplines.GroupId = _invoices.GroupId = _attendance.GroupId = groupItem?.Id ?? Id.Empty;
        // True when groupItem is null (null is not false) or its id is empty; no fetch is made
        // then.
        if (groupItem?.Id.IsEmpty != false)
        {
            return;
        }

        var group = await App.Get<GroupClient>().ByIdAsync(groupItem?.Id).ConfigureAwait(true);
        if (group == null)
        {
            return;
        }

        // When the track lookup gives null, the null-conditional yields null and the title ends
        // with the bare " - ".
        _page_header.Title = group.Name + " - " + (await App.Get<TrackClient>().ByIdAsync(group.TrackId).NoThrow())?.Name;
        if (group.SectionId != _group?.SectionId)
        {
            _academics.ItemsSource = (await App.Get<GroupClient>().Campaigns(group.Id!).ToListAsync()).ToObservableDictionary(a => (object) a.Id!, a => a.Name!);
        }
        _group = group;

    }

    #endregion Methods
}
