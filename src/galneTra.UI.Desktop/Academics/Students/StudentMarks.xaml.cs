/*
 * Lists one student's marks within a date range and lets the user add a mark, delete one, or text
 * one to the student by SMS. Changes to the student id or to either date pass through a reactive
 * pipeline that drops incomplete input and repeated values, then waits 200 ms before calling
 * Refresh. Refresh reloads the list through the mark client. The delete and SMS actions find their
 * mark from the row a context menu was opened on, and adding or deleting a mark reloads the list
 * afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;
using galneTra.Academics.ViewModels.Evaluations.Marks;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Studies.Activities.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using MaterialForms;
using Microsoft.Extensions.Caching.Memory;
using ReactiveUI;
using System.Net;
using Humanizer;
using System.Windows.Controls;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Academics.Students;

[ObservableObject]
[SuppressMessage("ReSharper", "ComplexObjectInitializerElementsOnSameLine")]
public partial class StudentMarks : UserControl, IRefresh
{
	[ObservableProperty] private Id _studentId;
	/// <summary>
	/// The default window runs from midnight one month ago to the end of today.
	/// </summary>
	[ObservableProperty] private DateTime _endsOn = DateTime.Today.EndOfDay();
	[ObservableProperty] private DateTime _startOn = DateTime.Today.AddMonths(-1);

	public StudentMarks()
	{
		InitializeComponent();
		WpfLogger.TrackPageView<StudentMarks>(this);
		// Nothing loads until StudentId is set and both dates are non-default; setting all three
		// in quick succession yields a single Refresh 200 ms after the last change.
		this.WhenAnyValue(
				e => e.StudentId,
				e => e.StartOn,
				e => e.EndsOn)
			.Where(e =>
				!e.Item1.IsEmpty &&
				e.Item2 != default &&
				e.Item3 != default)
			.DistinctUntilChanged()
			.Throttle(TimeSpan.FromMilliseconds(200), RxSchedulers.MainThreadScheduler)
			.Subscribe(_ =>
			{
				Refresh();
			});
	}

	private void Delete_OnClick(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick<StudentMarks>(this);
		// The menu item's parent is the ContextMenu, whose PlacementTarget is the row element
		// carrying the mark; any other data context exits silently.
		var context = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (context is not MarkModel mark)
			return;
		App.Ask(R.Are_you_sure_you_want_to_delete_this_mark_, null, R.Continue.ToUpper(), async void () =>
		{
			// The list is reloaded only after the delete result has been shown.
			await MessagingHandler.ShowResult(App.Get<galneTra.App.Sdk.Evaluations.MarkClient>().DeleteByIdAsync(mark.Id), R.Deleted_successfully, true);
			Refresh();
		});
	}

	private async void Add_OnClick(object sender, RoutedEventArgs e)
	{
		await App.ShowForm(new AddMark(StudentId), async args =>
		{
			// Only an explicit cancel skips the reload; null args still refresh.
			if (args?.IsCancelled is true)
				return;
			Refresh();
		});
	}

	private async void Send_Sms_OnClick(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick<StudentMarks>(this);
		var context = ((FrameworkElement)((ContextMenu)((MenuItem)sender).Parent).PlacementTarget).DataContext;
		if (context is not MarkModel mark)
			return;
		var student = await App.Get<galneTra.App.Sdk.Schools.StudentClient>().ByIdAsync(mark.StudentId);
		// The grading system is looked up by the mark's track so that its Max can appear in the
		// message as the top of the score scale.
		var gradingSystem = await App.Get<galneTra.App.Sdk.Branches.GradingSystemClient>().Get(e => e.TrackId = mark.TrackId);
		// The text field is prefilled from a template with names lower-cased and cut to 25
		// characters, and validation rejects empty text or anything over 160 characters.
		MaterialDialog dialog = new()
		{
			Title = string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName),
			Form = new MaterialForm { new StringSchema { Key = "Text", IconVisibility = Visibility.Hidden, Validation = value => value.IsEmpty() ? R.Value_is_required_ : value.Length > 160 ? string.Format(R.The_max_length_for_sms_is__0__characters, 160) : null, IsMultiLine = true, Value = string.Format(R.Student_Marks_Send_Sms_Template, student.Account.FirstName, mark.Discipline.Name.ToLower().Truncate(25), mark.Schedule?.Activity?.Name.ToLower().Truncate(25), mark.ExamDate, mark.Score, gradingSystem.Max, App.Settings.Workspace.Account.Organization.Name) } }
		};
		await App.ShowForm(dialog, null, R.SEND, Send, R.CANCEL);
		return;

		// The first form value becomes the SMS body of a delivery batch addressed only to this
		// student.
		void Send(MaterialForm form)
		{
			App.ShowProgress(async () =>
			{
				await App.Get<galneTra.App.Sdk.Portal.DeliveryBatchClient>().Add(new()
				{
					SmsDetails = new SmsDeliveryDetails { Body = form.GetValuesList().FirstOrDefault()?.ToString() },
					Students = [student.Id]
				});
			}, async error =>
			{
				if (error is null)
				{
					App.ShowSuccess(string.Format(R.Sms_sent_to__0__successfully_, student.Account.FullName));
					App.CloseForm();
				}
				else
				{
					await App.ShowError(error);
					// After the error is shown, a PaymentRequired status also opens the SMS page.
					if (error.Status is HttpStatusCode.PaymentRequired)
						App.OpenUrl(galneTra.Portal.ViewModels.Definitions.SdkSetting.SmsPage);
				}
			}, null, string.Format(R.Send_Sms_OnClick_Send_sms_to__0_, student.Account.FullName));
		}
	}

	/// <summary>
	/// The mark client is queried with three setters for student, start and end. The callbacks set
	/// _state to Busy while the list is cleared, then to Navigating, and finally to NoMatches when
	/// _notes_list has no items.
	/// </summary>
	public void Refresh() =>
		App.Run(_notes_list, () => App.Get<galneTra.App.Sdk.Evaluations.MarkClient>().All(e =>
		{
			e.StudentId = StudentId;
		}, e =>
		{
			e.StartOn = StartOn;
		}, e =>
		{
			e.EndsOn = EndsOn;
		}), null, items =>
		{
			_state.UxState = UxState.Busy;
			items.Clear();
		}, _ =>
		{
			_state.UxState = UxState.Navigating;
			return true;
		}, _ =>
		{
			_state.UxState = _notes_list.HasItems
				? UxState.Navigating
				: UxState.NoMatches;
		});
}
