/*
 * Shows a title and a drop-down of the current school's staff, and closes the form with the chosen
 * member as its result. The list is loaded through App.Run and its first entry is selected when
 * loading completes. The command can run only while a non-empty Id is selected.
 */
using System.Net.Http;
using System.Reactive.Disposables;
using ReactiveUI;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.ViewModels.Other.Media.Documents;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Web;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Models.Shared;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.UI.Desktop.ViewControllers;

namespace galneTra.UI.Desktop.Views.Staffs;

public partial class StaffPicker : UserControl
{
    public StaffPicker(string title)
    {
        InitializeComponent();
        
        Tracky.TrackPageView(this);

        _title_text.Text = title;
        
        // The list fills from the school id in the account settings, and index 0 is selected so
        // the command can run without a user pick.
        App.Run(_staffs, ()=> App.Get<Sdk.Hr.StaffClient>().Search(App.Settings.Account.SchoolId), onComplete:()=> _staffs.SelectedIndex =0);
    }

    void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Both null and Id.Empty disable the command.
        e.CanExecute = _staffs.SelectedValue is Id { IsEmpty: false };
        
        e.Handled = true;
    }

    void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        Tracky.TrackClick(this);
        
        // A null selection closes nothing and leaves the form open.
        if(_staffs.SelectedValue is null) return;
        
        App.CloseForm(this, _staffs.SelectedValue);
    }
}
