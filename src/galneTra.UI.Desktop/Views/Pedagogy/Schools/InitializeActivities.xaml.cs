/*
 * Shows the seeded activities of the account's school as checkboxes. Checking one creates it on
 * the server and stores the returned id on the item, and unchecking deletes it by that id.
 */
namespace galneTra.UI.Desktop.Views.Pedagogy.Schools;

using App.Sdk.Studies;
using Platform.Standard.Http;
using Platform.Standard.Models.Definition.Entities;
using Platform.Standard.Models.Indentifier;
using Platform.ViewModels.Studies.Activities;
using Platform.ViewModels.Studies.Activities.Forms;
using Platform.WPF.Shared.Telemetry;
using System.Windows.Controls;

internal partial class InitializeActivities
{
    public InitializeActivities(string message = null)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        _form_title.SubTitle = message;
        App.Run(_items, () => App.Get<ActivityClient>().Seed(App.Settings.Account.SchoolId));
    }

    async void AddItem_OnClick(object sender, System.Windows.RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        // Clicks from anything but a checkbox bound to an ActivityModel are ignored.
        if (sender is not CheckBox { DataContext: ActivityModel item })
            return;
        
        var form = (CreateActivityForm) item;

         form.SchoolId = App.Settings.Account.SchoolId;

        // IsChecked is a bool?, so a null state follows the unchecked branch.
        if (((CheckBox) sender).IsChecked is true)
            ((IHaveId<Id>) item).Id = (await App.Get<ActivityClient>().AddAsync(form)).Id;
        else
        {
            // Items never created still have an empty id, so unchecking them sends no request.
            if (!((IHaveId<Id>) item).Id.IsEmpty)
                await App.Get<ActivityClient>().DeleteByIdAsync(((IHaveId<Id>) item).Id);
        }
    }
}
