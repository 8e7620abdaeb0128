/*
 * Form for creating a class in a given discipline and campaign. It checks both ids, loads the
 * school's activities into the combo box and binds a new Class model with defaults. If either id
 * is empty or no activity is found, it shows an alert and closes itself. Executed adds the model
 * through ClassClient and closes the form, passing the model back.
 */
using System.Windows;
using System.Windows.Input;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.UI.Desktop.Components.Base;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.WPF.Shared.Telemetry;

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans
{
    public partial class AddClasse
    {
        public AddClasse(Id disciplineId, Id campaignId)
        {
            InitializeComponent();
            Tracky.TrackPageView(this);

            // Deferred to the dispatcher, so the checks and any CloseForm call run after the
            // constructor has finished.
            Dispatcher.InvokeAsync(async () =>
            {
                Title = Lang.New_Class;

                // The discipline is checked before the campaign, so when both ids are empty only
                // the discipline alert appears.
                if (disciplineId == Id.Empty)
                {
                    App.ShowAlert(Lang.AddClasse_Select_a_discipline);
                    App.CloseForm(this);
                    return;
                }

                if (campaignId == Id.Empty)
                {
                    App.ShowAlert(Lang.Select_a_campaign);
                    App.CloseForm(this);
                    return;
                }

                // The account settings are cast to CreateAccountForm to read SchoolId, so only
                // that school's activities are listed.
                _activities.ItemsSource = await App
                    .Get<ActivityClient>()
                    .Query(((CreateAccountForm)App.Settings.Account).SchoolId)
                    .ToListAsync();

                if (_activities.Items.Count == 0)
                {
                    App.ShowAlert(Lang.AddClasse_No_activity_found__please_add_some_activities_);
                    App.CloseForm(this);
                    return;
                }

                // Defaults are the first loaded activity and 1 yearly hour. For example, with
                // activities [A, B], A is preselected.
                _form.DataContext = new Class
                {
                    DisciplineId = disciplineId,
                    CampaignId = campaignId,
                    // Choose the first one by default
                    //
                    ActivityId = ((Activity)_activities.Items.GetItemAt(0)).Id,
                    YearlyHours = 1
                };
            });
        }

        protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Tracky.TrackClick(this);

            var context = (Class)_form.DataContext;
            await App.Get<ClassClient>().AddAsync(context);
            // CloseForm receives the added model as the form's result.
            App.CloseForm(this, context);
        }
    }
}
