/*
 * General settings view that binds to itself and, the first time it becomes visible, loads into
 * SchoolSetting whether the billing-plan enrollment rule is enabled. Clicking the checkbox sends
 * the new value to the rule setting client and then reloads, so the state on screen is read back
 * from the server rather than taken from the click.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Settings;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Extensions;
using MaterialDesignThemes.Wpf;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Platform.Settings;

[ObservableObject]
public partial class GeneralView : UserControl, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh
{
	private bool _isLoaded;

	[ObservableProperty] private galneTra.Academics.ViewModels.Schools.Settings.EnrollmentSettingModel _schoolSetting;


	public GeneralView()
	{
		InitializeComponent();
		WpfLogger.TrackPageView<GeneralView>(this);
		DataContext = this;

		IsVisibleChanged += (_, args) =>
		{
			if(_isLoaded || args.NewValue is false)
			{
				return;
			}
		
			_isLoaded = true;
			Refresh();
		};
	}

	/// <summary>
	/// Reads whether the enrollment rule that asks for a billing plan is on (the server's
	/// EnrollmentRequiresBillingPlanRule, kept as a rule setting).
	/// </summary>
	public async void Refresh()
	{
		var rules = await App.Get<galneTra.App.Sdk.Schools.RuleSettingClient>().Query().ToListAsync().NoThrow();
		// Rules are flattened across all returned rule settings and the first one with the
		// matching name is used; a null result or no match reads as disabled.
		var rule = rules?.SelectMany(e => e.Rules).FirstOrDefault(e => e.Name == RequiresBillingPlanRule);
		SchoolSetting = new() { Billing = new() { RequiresPlanOnEnrollment = rule?.IsEnabled ?? false } };
	}

	private const string RequiresBillingPlanRule = "EnrollmentRequiresBillingPlanRule";

	private async void RequiresBillingPlan_OnClick(object sender, RoutedEventArgs arg)
	{
		// An indeterminate or missing checkbox value is sent as false.
		await App.Get<galneTra.App.Sdk.Schools.RuleSettingClient>()
			.Enable(RequiresBillingPlanRule, (sender as CheckBox)?.IsChecked ?? false)
			.NoThrow();

		Refresh();
	}
}
