using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Security.Backups;
using galneTra.Platform.ViewModels.Shared.Rules;
using galneTra.UI.Desktop.Platform.Settings.Holidays;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.UI.Desktop.Platform.Settings.Server;

namespace galneTra.UI.Desktop.Platform.Settings;

/// <summary>
/// Represents the user control used for managing and displaying the application's settings panel with multiple
/// categorized tabs.
/// </summary>
/// <remarks>SettingsPanel organizes configuration options into tabs such as Schools, Rules, Campaigns, Holidays,
/// Data, Licensing, Backups, and Cloud, each providing controls for specific aspects of the application's
/// settings. The panel supports navigation between tabs and displays relevant content for each category. It is
/// typically used as the main interface for application configuration in administrative or organizational software
/// scenarios.</remarks>
public partial class SettingsPanel : UserControl
{
    /// <summary>
    /// Initializes a new instance of the SettingsPanel class and sets up the user interface and initial state.
    /// </summary>
    /// <remarks>Call this constructor to create a new settings panel for the application. The panel will
    /// automatically initialize its components and refresh its state on creation.</remarks>
    public SettingsPanel()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        Refresh();
    }
    /// <summary>
    /// Visibility is set per permission first, and the checks below only ever collapse tabs. They
    /// must stay after these lines, or a permission check would reopen a tab they hid.
    /// </summary>
    private void Refresh()
    {
        _tab_schools.Visibility = App.Has<SchoolModel>(EntityAction.Read) ? Visibility.Visible : Visibility.Collapsed;
        _tab_rules.Visibility = App.Has<RuleSettingModel>(EntityAction.View) ? Visibility.Visible : Visibility.Collapsed;
        _tab_campaigns.Visibility = App.Has<CampaignModel>(EntityAction.View) ? Visibility.Visible : Visibility.Collapsed;
        _tab_holidays.Visibility = App.Has<DateSpanModel>(EntityAction.View) ? Visibility.Visible : Visibility.Collapsed;

        // The Data tab uses the same SchoolModel Read check as the Schools tab, so the two always
        // appear together.
        _tab_data.Visibility = App.Has<SchoolModel>(EntityAction.Read) ? Visibility.Visible : Visibility.Collapsed;
        _tab_backups.Visibility = App.Has<BackupPolicyModel>(EntityAction.View) ? Visibility.Visible : Visibility.Collapsed;
        _tab_cloud.Visibility = App.Has<galneTra.Academics.Models.Deliveries.DeliveryBatchModel>(EntityAction.Read) ? Visibility.Visible : Visibility.Collapsed;
        // Cloud and Licensing share one DeliveryBatchModel Read check. Licensing can still be
        // hidden below when the other two checks apply.
        _tab_licensing.Visibility = App.Has<galneTra.Academics.Models.Deliveries.DeliveryBatchModel>(EntityAction.Read) ? Visibility.Visible : Visibility.Collapsed;

        // On a UWP install, Licensing is collapsed whatever the user's permissions are.
        if (App.Settings.Update.IsUwp)
        {
            _tab_licensing.Visibility = Visibility.Collapsed;
        }

        //When the server is a cloud environment. Can't use database adminstration features. Database is managed on the cloud. This user doesn't have access to that.
        if (App.Settings.ServerEndpoint is {IsCloud : true})
        {
            // A cloud endpoint hides Data, Backups, Licensing and Cloud in one chained assignment.
            // When no endpoint is set, the property pattern fails and all four keep their
            // permission-based visibility.
            _tab_data.Visibility = _tab_backups.Visibility = _tab_licensing.Visibility = _tab_cloud.Visibility = Visibility.Collapsed;
        }

    }
}
