/*
 * Fills the staff form with either a new record or an existing one fetched by id, then loads the
 * qualification, department and country pickers; the command handler saves whatever the form
 * holds. All loading runs in a callback queued on the dispatcher, so the constructor returns
 * before any server call. An empty id selects create mode: the form receives a CreateStaffForm
 * holding the next staff number and defaults. Otherwise it receives the StaffModel returned by
 * ByIdAsync, and the subtitle marks the window as editing.
 */
using System.Globalization;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Hr.Staffs.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.WPF.Shared.Extensions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Controls;
using galneTra.UI.Desktop.Properties;
using Model = galneTra.Platform.Standard.Models.Model;
using App = galneTra.UI.Desktop.Services.App;

namespace galneTra.UI.Desktop.Views.Staffs;

public partial class AddStaff
{
    public AddStaff(Id id = default) : base()
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // InvokeAsync queues the async lambda on the UI dispatcher, so each awaited client call
        // resumes on the UI thread where the controls may be touched.
        Dispatcher.InvokeAsync(async () =>
        {
            Title = Lang.Staff;

            if (id.IsEmpty)
            {
                // The first item of the tuple built from the current UI culture becomes the
                // default nationality of the new account.
                var country = CultureExtensions.Get(CultureInfo.CurrentUICulture).Item1;

                // The defaults are zero years of experience, contract status, the signed-in
                // account's school, male, healthy, and a birth date twenty years before the
                // current moment.
                _form.DataContext = new CreateStaffForm
                    {
                        Number = await App.Get<StaffClient>().NextNumberAsync(),
                        JobPosition = new CreateJobPositionForm
                        {
                            YearsOfExperience = 0,
                            Status = JobContractType.Contract
                        },
                        SchoolId = App.Settings.Account.SchoolId,
                        Account = new CreateAccountForm
                        {
                            Gender = Gender.Male,
                            Nationality = country,
                            Health = HealthStates.Healthy,
                            DateOfBirth = DateTime.Now.AddYears(-20)
                        }
                    };
            }
            else
            {
                SubTitle = Lang.Editing;

                var staff = await App.Get<StaffClient>().ByIdAsync(id);

                if (staff is null)
                    return;

                // Schools is cleared on the loaded account before the model becomes the form's
                // DataContext, so the bound form never holds that list.
                staff.Account.Schools = null;

                _form.DataContext = staff;
            }

            App.Run(_qualifications, () => App.Get<StaffClient>().Qualifications());
            App.Run(_department, () => App.Get<StaffClient>().Departments());

            // The picker is bound to an empty dictionary first and then filled one entry at a time
            // by the callback below. DistinctBy keeps only the first country per key, so Add never
            // receives a repeated key.
            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;

            await Task.Delay(100);

            App.Run(_countries,
                () => App.Get<AccountClient>().Countries().DistinctBy(e => e.Key),
                item =>
                {
                    countryList.Add(item.Key, item.Value);

                    return false;
                });
        });
    }

    /// <summary>
    /// Saving reads the form's current DataContext and passes the client, the model and both the
    /// create and update form types to Save.
    /// </summary>
    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        await this.Save<StaffClient, StaffModel, CreateStaffForm, UpdateStaffForm>(_form);
    }
}
