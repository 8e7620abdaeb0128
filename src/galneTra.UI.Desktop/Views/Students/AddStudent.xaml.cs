/*
 * Opens a student form that either starts a new record or loads an existing one, then saves it
 * through the shared form base. All loading is queued on the dispatcher, so the window shows
 * before any client call returns. The country list fills only after the data context is set.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.ViewModels.Students.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Students;

public partial class AddStudent : FormBase<AddStudent>
{
    public AddStudent(Id id = default)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        Title = Lang.Student;

        // This runs after the constructor returns, so the form can briefly show with no data
        // context.
        Dispatcher.InvokeAsync(async () =>
        {
            if (id == Id.Empty)
            {
                // The first element of the culture lookup becomes the default nationality for a
                // new student.
                var (me, _) = CultureInfo.CurrentUICulture.Get();

                var numberTask = App.Get<StudentClient>().NextNumberAsync();
                try
                {
                    await numberTask;
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, Title);
                    App.CloseForm(this);
                    return;
                }

                _form.DataContext = new CreateStudentForm
                {
                    Number = await numberTask,
                    Status = StudentStatus.Active,
                    SchoolId = App.Settings!.Account!.SchoolId,

                    Account = new()
                    {
                        Gender = Gender.Male,
                        Health = HealthStates.Healthy,
                        Nationality = me,
                        DateOfBirth = DateTime.Now.AddYears(-20)
                    }
                };
            }
            else
            {
                SubTitle = Lang.Editing;

                var model = await App.Get<StudentClient>().ByIdAsync(id).NoThrow();
                // A null result closes the form and returns before binding or loading countries.
                if (model is null)
                {
                    App.CloseForm(this);
                    return;
                }

                model.Account!.Schools = null;

                _form.DataContext = model;
            }

            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;
            await Task.Delay(100);

            // DistinctBy on Key keeps the Add call from throwing on a duplicate country name.
            App.Run(_countries, () => App.Get<AccountClient>().Countries().DistinctBy(e => e.Key), null, null, item =>
            {
                countryList.Add(item.Key, item.Value);
                return false;
            });
        });
    }


    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The data is read from _form, whose DataContext is either the new CreateStudentForm or
        // the loaded model.
        await Save<StudentClient, StudentModel, CreateStudentForm, UpdateStudentForm>(_form);
    }
}
