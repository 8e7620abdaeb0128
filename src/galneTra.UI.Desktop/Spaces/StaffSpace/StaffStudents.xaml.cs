/*
 * Browses the enrolled students of one group for a chosen academic year. Picking a group in the
 * tree sets the group on the enrolment list, puts the group and track names in the title and, when
 * the section changes, reloads the year selector with that group's campaigns. Picking a year sets
 * the campaign on the enrolment list, so the list is filtered by both selections.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.App.Sdk.Branches;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Accelerations.Classrooms;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.MVVM.Attendances;
using galneTra.UI.Desktop.Spaces.AdminSpace;
using galneTra.UI.Desktop.Views.Notifications;
using galneTra.UI.Desktop.Views.Pedagogy.Groups;
using Humanizer;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Campaigns;
using Xceed.Wpf.Toolkit;

namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
///     Interaction logic for StaffStudents.xaml
/// </summary>
internal partial class StaffStudents
{
    /// <summary>
    /// Last accepted group. It starts with an empty section id, so the first group whose section id
    /// is not empty triggers the year load.
    /// </summary>
    private GroupModel _group = new GroupModel { Id = Id.Empty, SectionId = Id.Empty };

    public StaffStudents(Id staffId)
    {
        InitializeComponent();

        Tracky.TrackPageView(target: this);

        // Queued on the dispatcher so the child controls are set up after the constructor returns;
        // StaffId is assigned before Refresh, so the tree refreshes with this staff member set.
        Dispatcher.InvokeAsync(() =>
        {
            _groups.StaffId  = staffId; 
            _students.LoadServices();
            _groups.Refresh();
        });
    }
        
    private void AcademicSelector_OnOnSelectionChanged(object? sender, EventArgs e)
    {
        if(sender is null) return;

        // The sender is the selected year key, converted to an Id through its string form.
        _students.CampaignId = new Id($"{sender}");
    }

    private async void _groups_OnGroupSelectionChanged(object? sender, GroupModel group)
    {
        // Set before the empty check, so deselecting also clears the enrolment list; a null or
        // empty group then stops here and _group keeps the previous group.
        _students.GroupId = group?.Id ?? Id.Empty;
        
        if (group?.Id.IsEmpty ?? true) return;
        
        // If the track lookup returns null, the title shows the group name followed by an empty
        // track part.
        _title_text.Text = $"{group.Name} - {(await App.Get<TrackClient>().ByIdAsync(group.TrackId))?.Name}";
        
        // Years are fetched only when the section differs from the last group's; another group in
        // the same section keeps the current year list.
        if (group.SectionId != _group.SectionId)
        {
            _year_selector.ItemsSource = (await App.Get<GroupClient>()
                    .Campaigns(group.Id)
                .ToListAsync())
                ?.ToObservableDictionary<CampaignModel, object, string>(
                    keySelector: a => a.Id,
                    valueSelector: a => a.Name);
        }
            
        this._group = group!;
    }
}
