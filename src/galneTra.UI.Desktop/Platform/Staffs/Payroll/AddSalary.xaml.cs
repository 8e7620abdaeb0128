/*
 * Adds one salary for a staff member, starting from a blank model and saving it through the shared
 * Save of FormBase.
 */
using System.Windows.Input;
using galneTra.Academics.ViewModels.Hr;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;

namespace galneTra.UI.Desktop.Platform.Staffs.Payroll;

/// <summary>
/// Interaction logic for AddSalary.xaml
/// </summary>
public partial class AddSalary : FormBase<AddSalary, SalaryClient, SalaryModel, SalaryCreateForm, SalaryUpdateForm>
{
    public AddSalary(Id staffId)
    {
        InitializeComponent();
        this.TrackPageView();
        Title = R.Salary;
        Description = R.Salary_Description;
        // The new salary has no name and a zero amount, and its country and currency come from the
        // workspace culture settings.
        _form.DataContext = new SalaryModel
        {
            StaffId = staffId,
            Name = null,
            Amount = new MoneyModel
            {
                Value = decimal.Zero,
                Country = App.Settings.Workspace.Culture.Country,
                Currency = App.Settings.Workspace.Culture.Currency
            }
        };
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Passes the form element whose data context is the SalaryModel built in the constructor.
        await Save(_form);
    }
}
