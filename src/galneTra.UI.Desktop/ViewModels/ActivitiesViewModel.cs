/*
 * Lists all study activities of the school from the current account settings, with a label for the
 * add action and a description for the empty list. The cast of App.Settings.Account to
 * CreateAccountForm happens inside the command's delegate, not when the constructor runs.
 */
using System.Reactive.Linq;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Studies.Activities.Forms.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.ViewModels.Studies.Activities;
using ReactiveUI;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Jobs;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

namespace galneTra.UI.Desktop.ViewModels;

public class ActivitiesViewModel : ReactiveListView<ActivityModel, TrackModel>
{
    public ActivitiesViewModel(ActivityClient activityClient)
    {
        Title = Lang.Study_Activities;
        ActionText = Lang.Add_new_activity;
        DescriptionText = string.Format(Lang.When_you_add__0__they_will_show_up_here, Lang.Activities.ToLower());
        Command = Of(() =>  activityClient.All((App.Settings.Account as CreateAccountForm)!.SchoolId));
    }
}
