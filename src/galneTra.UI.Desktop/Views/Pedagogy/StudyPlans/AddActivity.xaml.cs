/*
 * Shows a form that creates a new activity or edits an existing one, then saves it through
 * FormBase's shared Save with ActivityClient. The setup is posted with Dispatcher.InvokeAsync, so
 * the constructor returns before an existing activity has loaded. The form's DataContext is either
 * a new CreateActivityForm with defaults or the model fetched by id.
 */
#region

using System.Windows;
using System.Windows.Input;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.ViewModels.Studies.Activities.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

#endregion

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

public partial class AddActivity : FormBase<AddActivity>
{
    public AddActivity(Id id = default)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        Dispatcher.InvokeAsync(async () =>
        {
            Title = Platform.Geo.Standard.Lang.Activity;
            // An id equal to Id.Empty selects create mode, using the current school, a random
            // color, attendance, staff and room required, and grading off. Any other id loads that
            // activity for editing.
            if (id == Id.Empty)
                _form.DataContext = new CreateActivityForm()
                {
                    Name = null,
                    SchoolId = App.Settings.Account.SchoolId,
                    Color = Randomizer.RandomCoolColorString(),
                    IsAttendanceTaken = true,
                    IsStaffRequired = true,
                    IsRoomRequired = true,
                    IsGraded = false
                };
            else
            {
                SubTitle = Platform.Geo.Standard.Lang.AddActivity_Edit_Activity;
                try
                {
                    _form.DataContext = await App.Get<ActivityClient>().ByIdAsync(id);
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        });
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Save receives both the create and update form types, together with _form, whose
        // DataContext the constructor set.
        await Save<ActivityClient, ActivityModel, CreateActivityForm
            , UpdateActivityForm>(_form);
    }
}
