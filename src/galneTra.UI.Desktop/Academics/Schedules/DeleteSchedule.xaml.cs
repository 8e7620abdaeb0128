/*
 * Offers three ways to delete a recurring schedule event through ScheduleClient: a PostException
 * for the event's date, a Delete with that date, or a Delete by id alone. The control is its own
 * DataContext, so the XAML binds to Title, SubTitle and Description, which are filled before
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Scheduling;

namespace galneTra.UI.Desktop.Academics.Schedules;

public partial class DeleteSchedule : UserControl
{
	private readonly ScheduleEvent _scheduleEvent;
	public string Title { get; set; }
	public string SubTitle { get; set; }
	public string Description { get; set; }

	public DeleteSchedule(ScheduleEvent scheduleEvent)
	{
		_scheduleEvent = scheduleEvent;

		Title = R.Delete_recurring_schedule;
		// The {0} placeholder in Deleting__0_ receives the event's discipline.
		SubTitle = string.Format(R.Deleting__0_, scheduleEvent.Discipline);
		Description = string.Empty;

		InitializeComponent();

		DataContext = this;

		WpfLogger.TrackPageView(this);
	}

	private async void _DELETE_ONE_OCCURRENCE_OnClick(object sender, RoutedEventArgs e)
	{
		WpfLogger.TrackClick(this);

		// A true result shows success and false shows an error; the form closes in both cases.
		var exception = await App.Get<ScheduleClient>().PostException(_scheduleEvent.Id, _scheduleEvent.EventDate);

		if (exception)
		{
			App.ShowSuccess(R.Deleted_successfully);
		}
		else
		{
			await App.ShowError(R.Utils_There_is_an_error__please_retry_later_);
		}
	
		App.CloseForm();
	}

	private async void _DELETE_ALL_OCCURRENCE_OnClick(object sender, RoutedEventArgs e)
	{
		WpfLogger.TrackClick(this);

		await App.Get<ScheduleClient>().Delete(_scheduleEvent.Id);

		App.ShowSuccess(R.Deleted_successfully);
		App.CloseForm();
	}

	private async void _DELETE_FUTURE_OCCURRENCE_OnClick(object sender, RoutedEventArgs e)
	{
		WpfLogger.TrackClick(this);

		await App.Get<ScheduleClient>().Delete(_scheduleEvent.Id, _scheduleEvent.EventDate);

		App.ShowSuccess(R.Deleted_successfully);
		App.CloseForm();
	}
}
