/*
 * Form for creating or editing an activity, built on FormBase with the activity client, model and
 * create and update form types. The constructor sets the title texts, then queues its setup on the
 * dispatcher: with an empty id it binds a new ActivityCreateForm filled with defaults, otherwise
 * it fetches the activity and binds the result of Reset on it. Running the form's command saves
 * whatever form object is bound at that moment.
 */
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using System.Windows;
using System.Windows.Input;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Extensions;
using System;
using galneTra.App.Sdk.Studies;
using galneTra.Academics.ViewModels.Studies.Activities;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;

namespace galneTra.UI.Desktop.Academics.StudyPlans
{
    /// <summary>
    /// Interaction logic for AddActivity.xaml
    /// </summary>
    public partial class AddActivity : FormBase<AddActivity, ActivityClient, ActivityModel, ActivityCreateForm,
        ActivityUpdateForm>
    {
        public AddActivity(Id id = new Id())
        {
            InitializeComponent();

            WpfLogger.TrackPageView<AddActivity>(this);

            Title = R.Activity;
            Description = R.Activity_Description;

            // InvokeAsync lets the constructor return before the form data is built or fetched.
            Dispatcher.InvokeAsync(async () =>
            {
                if (id == Id.Empty)
                {
                    // New activities take the workspace school, a random colour, attendance, staff
                    // and room required, and grading off.
                    _form.DataContext = new ActivityCreateForm()
                    {
                        Name = null,
                        SchoolId = App.Settings.Workspace.SchoolId!,
                        Color = Randomizer.RandomCoolColorString(),
                        IsAttendanceTaken = true,
                        IsStaffRequired = true,
                        IsRoomRequired = true,
                        IsGraded = false
                    };
                }
                else
                {
                    SubTitle = R.AddActivity_Edit_Activity;
                    // If the fetch fails, the error is shown and the form keeps no DataContext.
                    try
                    {
                        var model = await App.Get<ActivityClient>().ByIdAsync(id);
                        _form.DataContext = model.Reset();
                    }
                    catch (Exception ex)
                    {
                        await App.ShowError(ex, true);
                    }
                }
            });
        }

        /// <summary>
        /// Save receives the form element itself, so it acts on whichever form object was bound
        /// above.
        /// </summary>
        protected override async void Executed(object sender, ExecutedRoutedEventArgs e) => await Save(_form);
    }
}
