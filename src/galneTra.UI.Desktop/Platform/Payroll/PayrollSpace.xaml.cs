/*
 * Staff payroll workspace: choosing a staff member in the search box points both the salaries and
 * paychecks views at that staff id.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Platform.Accounts;
using galneTra.UI.Desktop.Platform.Staffs.Payroll;

namespace galneTra.UI.Desktop.Platform.Payroll;
/// <summary>
/// Interaction logic for PayrollSpace.xaml
/// </summary>
public partial class PayrollSpace : UserControl
{

    public PayrollSpace()
    {
        InitializeComponent();
        // Binding the staff client is queued on the dispatcher, so it runs after the constructor
        // returns.
        Dispatcher.InvokeAsync(() =>
        {
            _search_box_staff.Set(App.Get<StaffClient>());
        });
    }

    /// <summary>
    /// A null selection resets both views to Id.Empty.
    /// </summary>
    void StaffSearchBox_OnStaffSelectionChanged(object sender, galneTra.Platform.Standard.Models.Shared.SearchModel item) => 
        _salaries.StaffId = _paychecks.StaffId = item?.Id ?? Id.Empty;
}
