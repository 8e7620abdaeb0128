/*
 * A user control for choosing a staff member. It searches the staff of the current workspace
 * account's organization into the _staffs list and selects the first entry. When its command runs,
 * it closes its hosting form with the selected value. It is its own DataContext, so the XAML binds
 * to the generated Title and SubTitle properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Hr;

namespace galneTra.UI.Desktop.Platform.Staffs;

[ObservableObject]
public partial class StaffPicker : UserControl
{
	public StaffPicker(string title)
	{
		InitializeComponent();

		// Log page view
		WpfLogger.TrackPageView(this);

		DataContext = this;

		// A null title keeps the default resource text.
		_title = title ?? _title;

		#region    == Staff's Search ==

		App.Run(_staffs, () =>
			App.Get<StaffClient>().Search(e =>
			{
				e.Set(App.Settings.Workspace.Account!.OrganizationId);
			}), selected: _ =>
			{
				_staffs.SelectedIndex = 0;
			});

		#endregion
	}

	[ObservableProperty] private string _title = R.Choose_a_Staff;

	[ObservableProperty] private string? _subTitle;

	private void CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		// The command stays disabled until the selection is a non-empty Id.
		e.CanExecute = _staffs.SelectedValue is Id { IsEmpty: false };
		e.Handled = true;
	}

	private void Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// Log Save Click
		this.TrackClick();

		// Close Application Form
		App.CloseForm(this, _staffs.SelectedValue);
	}
}
