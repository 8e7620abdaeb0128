/*
 * Creates a new student or edits an existing one, depending on whether the constructor's id is
 * empty. The constructor loads the data on the dispatcher, either a create form seeded with the
 * next student number and workspace defaults or the fetched student record, and then fills the
 * country picker. When the save command runs, Executed removes incomplete custom attributes from
 * whichever form type is bound and passes the form to the base Save. _form.DataContext links the
 * two paths.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Academics.Students
{
    /// <summary>
    /// AddStudent - Add / Edit Student Form
    /// </summary>
    public partial class AddStudent : FormBase<AddStudent, StudentClient, StudentModel, StudentCreateForm, StudentUpdateForm>
    {
        /// <summary>
        /// A default id means create mode, and any other id loads that student for editing.
        /// </summary>
        public AddStudent(Id id = default)
        {
            InitializeComponent();
            this.TrackPageView();
            Title = R.Student;
            // Loading is queued on the dispatcher, so the constructor returns before any request
            // completes.
            Dispatcher.InvokeAsync(async () =>
            {
                if (id.IsEmpty)
                {
                    // A failed number request closes the form and shows the error instead of
                    // leaving the form without data.
                    var numberTask = App.Get<StudentClient>().NextNumberAsync();
                    try
                    {
                        await numberTask;
                    }
                    catch (Exception ex)
                    {
                        _ = App.CloseForm(this);
                        await App.ShowError(ex);
                        return;
                    }
                    // New students start as enrolled in the workspace school and the workspace
                    // country. Their date of birth is set twenty years back, and they get one
                    // blank attribute row for the user to fill in.
                    _form.DataContext = new StudentCreateForm
                    {
                        Number = await numberTask,
                        Status = StudentStatus.Enrolled,
                        SchoolId = App.Settings.Workspace.SchoolId,
                        Account = new AccountCreateForm
                        {
                            Gender = Gender.Male,
                            Health = HealthStates.Normal,
                            Nationality = App.Settings.Workspace.Culture.Country,
                            DateOfBirth = DateTime.Now.AddYears(-20),
                            Attributes = [new EntityAttributeUpdateForm()],
                            Biometric = new BiometricInfoCreateForm(),
                            Address = new AddressCreateForm()
                        }
                    };
                }
                else
                {
                    SubTitle = Lang.Editing;
                    // A lookup that yields null closes the form silently, unlike the create path,
                    // which shows the error.
                    var student = await App.Get<StudentClient>().ByIdAsync(id).NoThrow();
                    if (student is null)
                    {
                        _ = App.CloseForm(this);
                        return;
                    }
                    // Null collections are replaced before Reset. An empty attribute list then
                    // gets one blank row, as in create mode.
                    student.Account.Attributes ??= [];
                    student.Account.Biometric ??= new();
                    student.Reset();
                    if (student.Account.Attributes.Count == 0)
                    {
                        student.Account.Attributes.Add(new());
                    }
                    // The email field stays locked while editing.
                    _email.IsEnabled = false;
                    _form.DataContext = student;
                }
                var countryList = new ObservableDictionary<string, galneTra.Platform.Standard.Culture.Country>();
                // The dictionary is bound before it is filled, so countries appear as they arrive.
                // DistinctBy on Key keeps the dictionary's Add from meeting a duplicate key.
                _countries.ItemsSource = countryList;
                await Task.Delay(100);
                _ = App.Run(_countries, () => App.Get<galneTra.App.Sdk.Security.AccountClient>().Countries().DistinctBy(e => e.Key),
                    add: (item) =>
                    {
                        countryList.Add(item.Key, item.Value);
                        return false;
                    });
            });
        }
        protected override async void Executed(object __, ExecutedRoutedEventArgs a)
        {
            if (_form.DataContext is StudentModel model)
            {
                // The loop removes one incomplete row per pass until FirstOrDefault finds none,
                // returns null, and Remove returns false. For example, rows ("Blood","A"),
                // ("","x") and ("Id","") leave only ("Blood","A"). A null list becomes a throwaway
                // empty one, so nothing is removed.
                var attributeCollection = model.Account.Attributes ?? [];
                while (attributeCollection.Remove(attributeCollection.FirstOrDefault(e => e.Name.IsEmpty() || e.TextValue.IsEmpty()))) ;
            }
            else if (_form.DataContext is StudentCreateForm form)
            {
                var attributeCollection = form.Account.Attributes ?? [];
                while (attributeCollection.Remove(attributeCollection.FirstOrDefault(e => e.Name.IsEmpty() || e.TextValue.IsEmpty()))) ;
            }

            // Saving runs after the cleanup, so rows without a name or value are not submitted.
            await Save(_form);
        }
    }
}
