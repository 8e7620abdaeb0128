/*
 * Statistics page of the staff area, reached from the launch page's statistics button. It shows a
 * title and a finance chart that fill the page in a dock panel. The constructor builds the page,
 * records a page view with Tracky and then sets the chart's SchoolId to the signed-in account's
 * school, so the chart data comes from the school of the current user. No other state is held, and
 * no data is loaded in this class itself.
 */
using galneTra.Platform.Models.Populations.Students.Forms;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Booking.Reservations;
using galneTra.Platform.ViewModels.Enrollments;
using galneTra.Platform.ViewModels.Finance.Ledgers.Forms;
using galneTra.Platform.ViewModels.Marketing;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Spaces.StaffSpace.Booking;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.DependencyInjection;
using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Schools;
using galneTra.App.Resources.Themes;
using galneTra.App.Sdk.Campaigns;
using galneTra.App.Sdk.Finance;
using galneTra.App.Sdk.Populations;
using galneTra.Platform.ViewModels.Populations.Persons;
using galneTra.TaskMaster.Pagination.MVVM;
using galneTra.UI.Desktop.Components.Extensions;
using galneTra.UI.Desktop.Components.Panel;
using galneTra.UI.Desktop.Extensions.Inputs;
using galneTra.UI.Desktop.MVVM.People;
using galneTra.UI.Desktop.MVVM.Students;
using galneTra.UI.Desktop.MVVM.Students.Guardians;
using galneTra.UI.Desktop.Settings.Panel;
using galneTra.UI.Desktop.Spaces.StaffSpace.Students.Enrolling;
using galneTra.UI.Desktop.Views.Landing;
using galneTra.UI.Desktop.Views.Parents;
using galneTra.UI.Desktop.Views.Students.Calendar;
using Humanizer;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.Kernel;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.WPF;
using Xceed.Wpf.Toolkit;
using galneTra.Platform.Models.Populations.Teachers.Forms;
using galneTra.UI.Desktop.Spaces.AdminSpace.Academics.School;
using galneTra.UI.Desktop.Spaces.AdminSpace.Students.Enrolls;
using galneTra.UI.Desktop.Spaces.StaffSpace.Students;
using galneTra.UI.Desktop.Views.Finance.Bookkeeping;
using Microsoft.Win32;
using galneTra.App.Sdk.Enrollments;
using galneTra.App.Sdk.Time_Slots;

namespace galneTra.UI.Desktop.Spaces.SecretarySpace;

/// <summary>
///     Interaction logic for AnalyticsScreen.xaml
/// </summary>
public partial class AnalyticsScreen
{
    public AnalyticsScreen()
    {
        InitializeComponent();

        Tracky.TrackPageView(target: this);

        // Set once in the constructor from the current account; the chart keeps this school for
        // the page's lifetime, even if the account settings change later.
        _enrolls_chart.SchoolId = App.Settings.Account.SchoolId;
    }

    private void _MY_TAB_CONTROL_OnLoaded(object sender, RoutedEventArgs a)
    {
    }
}
