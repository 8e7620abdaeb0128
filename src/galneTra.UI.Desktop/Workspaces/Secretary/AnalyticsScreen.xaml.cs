/*
 * Analytics page that records its page view and points the enrollment chart at the signed-in
 * account's organization.
 */
using galneTra.App.Sdk;
using galneTra.Academics.WPF.Shared.Logging;
using System.Windows;

namespace galneTra.UI.Desktop.Workspaces.Secretary;

public sealed partial class AnalyticsScreen
{
	public AnalyticsScreen()
	{
		InitializeComponent();
		this.TrackPageView<AnalyticsScreen>();

		_enrolls_chart.OrganizationId = App.Settings.Workspace.Account!.OrganizationId;
	}

	private void _MY_TAB_CONTROL_OnLoaded(object sender, RoutedEventArgs a) {}
}
