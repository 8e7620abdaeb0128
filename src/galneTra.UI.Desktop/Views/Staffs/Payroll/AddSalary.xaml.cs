/*
 * Form that creates a salary entry for one staff member. The constructor seeds the bound grid with
 * a blank SalaryModel. The command handler then passes that grid to the base form's Save, using
 * SalaryClient.
 */
using System.Windows.Input;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Salaries;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;

namespace galneTra.UI.Desktop.Views.Staffs.Payroll;

public partial class AddSalary : FormBase<AddSalary>
{
    public AddSalary(Id staffId)
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        Title = Lang.Salary;
        // Amount starts at zero in the account's preferred country and currency. The user edits
        // only Name and Amount.Value, both validated through the XAML bindings.
        _form.DataContext = new SalaryModel
        {
            StaffId = staffId,
            Name = null,
            Amount = new MoneyModel
            {
                Value = decimal.Zero,
                Country = App.Settings.Account.Preference.Culture.Country,
                Currency = App.Settings.Account.Preference.Culture.Currency
            }
        };
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        await Save<SalaryClient, SalaryModel>(_form);
    }
}
