/*
 * Lists study activities for the current workspace school by calling activityClient.All with six
 * false flags and SchoolId set. It also sets the title, the add-action text and an empty-state
 * message.
 */
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Studies;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class ActivitiesViewModel
    : ReactiveListView<ActivityModel, TrackModel, TrackClient>
{
    public ActivitiesViewModel(ActivityClient activityClient)
    {
        Title = R.Study_Activities;
        LeftActionText = R.Add_new_activity;
        // The lowercased plural activity label fills the {0} slot of the message.
        DescriptionText = string.Format(R.When_you_add__0__they_will_show_up_here, R.Activities.ToLower());
        Command = Of(() => activityClient.All(false, false, false, false, false, false,
            e => { e.SchoolId = App.Settings.Workspace.SchoolId; }));
    }
}
