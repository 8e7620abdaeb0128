/*
 * Code-behind for the week schedule: it holds a ScheduleViewModel in the ViewModel dependency
 * property, turns selection, double-click and context-menu clicks on the nested event lists into
 * public events that carry the clicked ScheduleEvent, and steps the date picker a week at a time.
 * For() must run first, because it creates the view model, hooks the picker and sets the
 * Monday-to-Sunday range; OwnerId, StartOn and EndsOn read ViewModel directly and throw while it
 * is null. Send_Sms fetches pending grade counts, shows an editable message form and posts one
 * delivery for the fetched schedules.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Cms;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Groups;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Schools;
using galneTra.Cms.Standard;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.MarketPlace.Deliveries.Order;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using MaterialForms;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

/// <summary>
///     Interaction logic for ScheduleView.xaml
/// </summary>
public partial class ScheduleView : UserControl, IViewFor<ScheduleViewModel>
{
	/// <summary>
	/// Backing store for ViewModel; the DataContextChanged handler keeps it in step with
	/// DataContext, so setting DataContext in For() also sets ViewModel.
	/// </summary>
	public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(ScheduleViewModel), typeof(ScheduleView));

	public ScheduleView()
	{
		InitializeComponent();
		this.TrackPageView();
		// A DataContext of any other type sets ViewModel to null; a new ScheduleViewModel is given
		// the account's school id before anything else reads it.
		DataContextChanged += (_, _) =>
		{
			ViewModel = DataContext as ScheduleViewModel;
			if (ViewModel != null) ViewModel.SchoolId = App.Settings.Account.SchoolId;
		};
	}

	public event EventHandler<EventArgs<ScheduleEvent>> OnEventChanged;
	public event EventHandler<EventArgs<ScheduleEvent>> OnEventDoubleClick;
	public event EventHandler<EventArgs<ScheduleEvent>> OnEventDelete;
	public event EventHandler<EventArgs<object>> OnEventEdit;
	public event EventHandler<EventArgs<Id>> OnAddStudyClick;
	public event EventHandler<EventArgs<Id>> AddEvaluationClick;
	public event EventHandler<EventArgs<ScheduleEvent>> OnTakeAttendance;
	public event EventHandler<EventArgs<ScheduleEvent>> OnTakeGrade;
	public event EventHandler<EventArgs<ScheduleEvent>> OnChangeSupervisors;
	public event EventHandler<EventArgs<ScheduleEvent>> OnChangeCorrectors;

	public bool IsReadOnly
	{
		// True collapses only the add popup; the context-menu actions stay available.
		set => _add_button.Visibility = value ? Visibility.Collapsed : Visibility.Visible;
	}

	public Id OwnerId
	{
		get => ViewModel.OwnerId;
		set => ViewModel.OwnerId = value;
	}

	public DateTime StartOn
	{
		get => ViewModel.StartOn;
		set => ViewModel.StartOn = value;
	}

	public DateTime EndsOn
	{
		get => ViewModel.EndsOn;
		set => ViewModel.EndsOn = value;
	}

	private void _YESTERDAY_BUTTON_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		// Assigning SelectedDate fires the handler added in For(), which recomputes StartOn and
		// EndsOn for the new week.
		_date_picker.SelectedDate = (_date_picker.SelectedDate ?? DateTime.Now).AddDays(-7);
	}

	private void _TOMORROW_BUTTON_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		_date_picker.SelectedDate = (_date_picker.SelectedDate ?? DateTime.Now).AddDays(7);
	}

	private void AddEvaluation_OnClick(object sender, RoutedEventArgs a)
	{
		AddEvaluationClick?.Invoke(sender, new EventArgs<Id>(OwnerId));
	}

	private void AddStudy_OnClick(object sender, RoutedEventArgs a)
	{
		OnAddStudyClick?.Invoke(sender, new EventArgs<Id>(OwnerId));
	}

	private void Event_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Fires on every selection change in an inner list, including a cleared selection, in
		// which case the argument carries null.
		OnEventChanged?.Invoke(sender,
			new EventArgs<ScheduleEvent>((sender as ListBox)?.SelectedItem as ScheduleEvent));
	}

	private void Event_MouseDoubleClick(object sender, MouseButtonEventArgs a)
	{
		// Double-click is forwarded only for an event that allows attendance; an empty selection
		// or any other item is ignored.
		if (((ListBox)sender).SelectedItem is not ScheduleEvent scheduleEvent || !scheduleEvent.CanTakenAttendance) return;
		OnEventDoubleClick?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}

	private void TakeAttendance_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		// The menu's PlacementTarget is the ListBoxItem it opened on, whose DataContext is the
		// ScheduleEvent; the pattern test returns quietly for anything else.
		if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext
		    is not ScheduleEvent scheduleEvent) return;

		OnTakeAttendance?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}

	private void TakeGrade_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		// The direct cast throws if the DataContext is another type; only a null DataContext
		// reaches the return below. The same holds for the handlers that follow.
		var scheduleEvent = (ScheduleEvent)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (scheduleEvent == null) return;

		OnTakeGrade?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}

	private void ChangeSupervisor_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		var scheduleEvent = (ScheduleEvent)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (scheduleEvent == null) return;

		OnChangeSupervisors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}


	private void ChangeGrader_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		var scheduleEvent = (ScheduleEvent)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (scheduleEvent == null) return;

		OnChangeCorrectors?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}

	private void EventContextDel_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		var scheduleEvent = (ScheduleEvent)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (scheduleEvent == null) return;

		OnEventDelete?.Invoke(sender, new EventArgs<ScheduleEvent>(scheduleEvent));
	}

	private void Event_On_Edit(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		var scheduleEvent = (ScheduleEvent)((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (scheduleEvent == null) return;
		// Handlers receive a boxed tuple of event id, owner id and CanGraded, and must unpack that
		// same shape.
		OnEventEdit?.Invoke(sender, new EventArgs<object>((scheduleEvent.Id, OwnerId, scheduleEvent.CanGraded)));
	}

	private void EventContext_OnOpened(object sender, RoutedEventArgs a)
	{
	}

	private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
	{
		this.TrackClick();
		if (((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext
		    is not ScheduleEvent scheduleEvent) return;

		// async void is needed for a click handler; the SMS flow continues on the UI thread after
		// the click returns.
		await Send_Sms(scheduleEvent);
	}

	private async void Send_Sms_All_OnClick(object sender, RoutedEventArgs e)
	{
		this.TrackClick();
		// With no event, the whole flow runs without an event filter and uses the general error
		// and title texts.
		await Send_Sms();
	}

	private async Task Send_Sms(ScheduleEvent scheduleEvent = null)
	{
		// Each entry's Key is a schedule id, later sent as Schedules, and each Value is a count
		// that is summed into the number of SMS shown. A null event passes a null id.
		var schedules = await App.Get<MarkClient>().NotNotified(App.Settings.Account.SchoolId, scheduleEvent?.Id)
			.ToListAsync();
		// A total of zero, which includes an empty list, stops here with an error that names the
		// event's activity, or with a general error when no event was given.
		if (schedules.Sum(e => e.Value) <= 0)
		{
			if (scheduleEvent != null)
			{
				await App.ShowError(string.Format(Lang.This__0__has_no_grade_to_send__1_Please_take_grades_first_and_then_send_SMS_to_students_parents_, scheduleEvent.Activity
					.ToLower(), Environment.NewLine));
			}
			else
			{
				await App.ShowError(Lang.There_is_no_grade_to_send__Please_take_grades_first_and_then_send_SMS_to_students_parents_);
			}

			return;
		}

		// The same title is reused for the progress dialog that appears while sending.
		var title = scheduleEvent != null
			? string.Format(Lang.Send_Sms_OnClick_Send__0__of__1__results_via_SMS, scheduleEvent.Activity.ToLower(),
				scheduleEvent.Discipline.ToLower())
			: Lang.Send_grades_results_via_SMS;
		await App.ShowForm(new MaterialDialog
		{
			Title = title,
			Message = string.Format(Lang
				.This_will_send__0__SMS_to_students_parents_who_have_not_been_notified_yet__1_You_can_edit_the_message_below_to_customize_it_,
				schedules.Sum(e => e.Value), Environment.NewLine),
			Form = new MaterialForm
			{
				new StringSchema
				{
					// The body is read back by position via GetValuesList().FirstOrDefault(), so
					// this must stay the form's only field. Validation rejects blank text and
					// anything over 160 characters: 160 passes, 161 gives the max-length message.
					// The default text fills the template with lowercase placeholder names, each
					// wrapped in the double-bracket strings, plus the first school's name from
					// account settings.
					Key = "Text",
					IconVisibility = Visibility.Collapsed,
					Validation = value => (value.IsBlank() ? Lang.Value_is_required_ :
						value.Length <= 160 ? null :
						string.Format(Lang.The_max_length_for_sms_is__0__characters, 160)),
					IsMultiLine = true,
					Value = string.Format(Lang.Student_Marks_Send_Sms_Template,
						Lang.DoubleOpenBrakets + Lang.FirstName.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.Discipline.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.Activity.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.Date.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.Score.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.Max_Grade.ToLower() + Lang.DoubleClosedBrakets,
						Lang.DoubleOpenBrakets + Lang.School_Name.ToLower() + Lang.DoubleClosedBrakets,
						App.Settings.Account.Schools.First().Name)
				}
			}
		}, null, Lang.SEND, form => App.ShowProgress(() => App.Get<DeliveryClient>()
				.Add(new CreateDeliveryForm
				{
					SmsDetails = new SmsDeliveryDetails
					{
						Body = form.GetValuesList().FirstOrDefault()?.ToString()
					},
					Schedules = schedules.Select(e => e.Key).ToHashSet()
				}),
			async error =>
			{
				// A null error means the delivery was accepted, so the form is closed. Otherwise
				// the error is shown, and a PaymentRequired status also opens the portal's SMS
				// page.
				if (error == null)
				{
					App.ShowSuccess(Lang.Request_sent_successfully_);
					App.CloseForm();
				}
				else
				{
					await App.ShowError(error);
					if (error.Status is HttpStatusCode.PaymentRequired)
						App.OpenUrl(CmsSdkSetting.Uri.With("/portal/sms"));
				}
			}, @namespace: "RootDialog", title: title), Lang.CANCEL);
	}

	public async void Refresh()
	{
		// Subscribe with no handlers only starts the RefreshDays command and discards its result.
		ViewModel.RefreshDays.Execute().Subscribe();
	}

	public void For(ScheduleOwner owner)
	{
		// Assigning DataContext runs the handler in the constructor, so ViewModel exists before
		// StartOn is set below. Each call to For() adds another SelectedDateChanged handler.
		DataContext = new ScheduleViewModel(App.Get<ScheduleClient>(), App.Get<StudentClient>(), App.Get<StaffClient>(),
			App.Get<GroupClient>(), owner);
		_date_picker.SelectedDateChanged += (_, _) =>
		{
			// Moves back to Monday: Wednesday (3) gives AddDays(-2). Sunday (0) would give +1,
			// moving into the next week, so it takes -6 instead. EndsOn is then Monday plus 6,
			// which is Sunday. The time of day is carried over.
			StartOn = _date_picker.SelectedDate.LocalDateTime().DayOfWeek != DayOfWeek.Sunday
				? _date_picker.SelectedDate.LocalDateTime().AddDays(0 - ((int)_date_picker.SelectedDate.LocalDateTime().DayOfWeek - 1))
				: _date_picker.SelectedDate.LocalDateTime().AddDays(-6);
			EndsOn = StartOn.AddDays(6);
		};
		// The same Monday rule applied to today. The picker itself is left unset until the user
		// chooses a date.
		StartOn = DateTime.Now.DayOfWeek != DayOfWeek.Sunday
			? DateTime.Now.AddDays(0 - ((int)DateTime.Now.DayOfWeek - 1))
			: DateTime.Now.AddDays(-6);
		EndsOn = StartOn.AddDays(6);
	}

	object IViewFor.ViewModel
	{
		get => ViewModel;
		// The cast throws for a value that is not a ScheduleViewModel; null passes through.
		set => ViewModel = (ScheduleViewModel)value;
	}

	public ScheduleViewModel ViewModel
	{
		get => (ScheduleViewModel)GetValue(ViewModelProperty);
		set => SetValue(ViewModelProperty, value);
	}
}
