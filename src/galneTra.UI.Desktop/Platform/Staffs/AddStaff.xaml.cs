/*
 * Creates or edits a staff member in a WPF form built on FormBase with the staff client and its
 * create and update forms. The constructor sets the titles, then queues loading on the dispatcher.
 * That work either binds a new StaffCreateForm filled with defaults and the next staff number, or
 * loads an existing record by id and binds it. It then fills the qualification, department and
 * country lists. On submit, Executed drops blank attribute rows when the bound context is a
 * StaffModel or StaffUpdateForm, then calls Save.
 */
namespace galneTra.UI.Desktop.Platform.Staffs;

using System.Windows.Input;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Hr.Enums;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Shared.EntityAttributes.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

public partial class AddStaff : FormBase<
    AddStaff, 
    StaffClient, 
    StaffModel, 
    StaffCreateForm, 
    StaffUpdateForm
>
{
    public AddStaff(Id id = default)
    {
        InitializeComponent();
        
        this.TrackPageView();
        
        Title = Lang.Staff;
        
        
        Description = R.Staff_Description;
        

            
        // The awaited client calls run inside Dispatcher.InvokeAsync, so they finish after the
        // constructor returns, on the thread that owns the controls.
        Dispatcher.InvokeAsync(async () =>
        {

            // An empty id, which is the default, means a new staff member. Any other id means
            // editing.
            if (id.IsEmpty)
            {

                // A new record starts with one empty attribute row and a date of birth twenty
                // years before now.
                this._form.DataContext = new StaffCreateForm
                {
                    Number = await App.Get<StaffClient>().NextNumberAsync(),
                    JobPosition = new()
                    {
                        YearsOfExperience = 0,
                        Status = JobContractType.FullTime
                    },
                    OrganizationId = App.Settings.Workspace.Id,
                
                    Account = new()
                    {       
                        Gender = 0,
                        Nationality = App.Settings.Workspace.Culture.Country,
                        Health = HealthStates.Normal,
                        DateOfBirth = DateTime.Now.AddYears(-20),
                        Attributes =
                        [
                            new EntityAttributeUpdateForm()
                        ],
                        Address = new(),
                        Biometric = new()
                    }
                };
            
            }
            else
            {
                SubTitle = Lang.Editing;
            
                // If the lookup gives no model, the form closes and the list loading below is
                // skipped.
                if (await App.Get<StaffClient>().ByIdAsync(id).NoThrow() is not { } model)
                {
                    App.CloseForm(this);
                    return;
                }

                // Null attributes and biometric data are replaced, so the bindings and the Add
                // below have objects to work on.
                model.Account.Attributes ??= [];
                
                model.Account.Biometric ??= new();
                
                model.Reset();

                if (model.Account.Attributes.Count == 0)
                {
                    model.Account.Attributes.Add(new ());
                }

                // The email field cannot be changed while editing.
                _email.IsEnabled = false;
                _form.DataContext = model;
                
                
            }
        


            App.Run(_qualifications, () => App.Get<StaffClient>().Qualifications(App.Settings.Workspace.Id));
    
            App.Run(_department, () => App.Get<StaffClient>().DepartmentsName(App.Settings.Workspace.Id));
            
               
            // The dictionary is bound before it is filled, and the callback adds each country to
            // it. DistinctBy on the key keeps Add from meeting a duplicate key.
            var countryList = new ObservableDictionary<string, Country>();
            _countries.ItemsSource = countryList;
            
            await Task.Delay(100);
         
            App.Run(_countries, () =>
                App.Get<AccountClient>().Countries().DistinctBy(e => e.Key), null, null, item =>
                {
                    countryList.Add(item.Key, item.Value);
                    return false;
                });
        });
        
        
    }


    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {

        if (_form.DataContext is StaffModel model)
        {
            // Remove returns false once FirstOrDefault finds no blank row and gives null, which
            // ends the loop. For example, rows [A, blank, B] become [A, B] after two passes.
            var accounts =  model.Account.Attributes ?? [];
            
            while (accounts.Remove(accounts.FirstOrDefault(e => e.Name.IsEmpty() || e.TextValue.IsEmpty())));
        }
        else if (_form.DataContext is StaffUpdateForm form)
        {
            var accounts =  form.Account.Attributes ?? [];
            
            while (accounts.Remove(accounts.FirstOrDefault(e=> e.Name.IsEmpty() || e.TextValue.IsEmpty())));
        }

        
        // Save runs for every kind of data context, after any cleanup.
        await Save(_form);
    }

}
