/*
 * Loads one week of schedule events for a group, staff member, student or generated preview, and
 * groups them into per-day lists for display. The constructor wires up two commands. RefreshDays
 * fetches events for the current owner and date range and rebuilds Days. RunTitle looks up the
 * owner to build the window title. Changes to OwnerId, StartOn or EndsOn are throttled,
 * de-duplicated and then run both commands together. UxState is written by the refresh body, its
 * can-execute stream, its error handler and its executing stream, so changes to any one of these
 * must keep the others consistent.
 */
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.ViewModels.Students;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Hr;
using galneTra.App.Sdk.Schools;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.WPF.Shared.Logging;
using Humanizer;
using ReactiveUI;
using galneTra.Academics.Calendar;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public partial class ScheduleViewModel : ReactiveModelView
{
	internal ScheduleViewModel(
		ScheduleClient client, StudentClient students, StaffClient staffs, GroupClient groups,
		ScheduleOwner owner, GenerateScheduleForm? generateScheduleForm = default)
	{
	   Title        = R.Schedule;
		ErrorText     = R.ErrorSmile;
		TitleText     = R.No_Schedule_Found;
		DescriptionText = R.You_have_no_schedule_this_week;
		LeftActionText  = R.Plan_a_Schedule;
		UxState       = UxState.Loading;

		// A generation form replaces the current-week defaults with its group and range; a missing
		// start or end becomes DateTime.MinValue, which the can-execute check rejects.
		if (generateScheduleForm is not null)
		{
			_ownerId = generateScheduleForm.GroupId;
			_startOn = generateScheduleForm.StartOn.GetValueOrDefault();
			_endsOn  = generateScheduleForm.EndsOn.GetValueOrDefault();
		}

		RefreshDays = ReactiveCommand.CreateFromTask(
			async cancellationToken =>
			{
				// Days is cleared before the owner check, so an empty owner leaves no stale days
				// behind.
				Days.Clear();
				if (_ownerId.IsEmpty) return;

				// Rebuilt on every refresh and evaluated at most once per refresh; only
				// group-owned schedules can ever be writable.
				_lazyCanWrite = new Lazy<bool>(
					() => owner == ScheduleOwner.Group &&
					      Has<ScheduleModel>(EntityAction.Write)
				);

				// Each owner kind filters by its own id field over the same range; Preview sends
				// the constructor's form instead of the current fields.
				List<ScheduleEvent> events = owner switch
				{
					ScheduleOwner.Group =>
					   await client.ByGroup(
							ls => ls.GroupId = _ownerId,
							ls => ls.StartOn = _startOn,
							ls => ls.EndsOn  = _endsOn)
						   .ToListAsync(),

					ScheduleOwner.Staff =>
					   await client.ByStaff(
							ls => ls.StaffId = _ownerId,
							ls => ls.StartOn = _startOn,
							ls => ls.EndsOn  = _endsOn)
						   .ToListAsync(),

					ScheduleOwner.Student =>
					   await client.ByStudent(
							ls => ls.StudentId = _ownerId,
							ls => ls.StartOn = _startOn,
							ls => ls.EndsOn  = _endsOn)
						   .ToListAsync(),

					ScheduleOwner.Preview =>
					   await client.Preview(generateScheduleForm).ToListAsync(),

					_ => throw new ArgumentOutOfRangeException(nameof(owner), owner, null)
				};

				// Exactly seven days are built from StartOn's date, whatever EndsOn is; a Monday
				// StartOn gives Monday to Sunday, and only today's entry is coloured Blue.
				for (var i = 0; i < 7; i++)
				{
					var day = StartOn.Date.AddDays(i);
					var schedule = new DaySchedule
					{
						Name     = day.DayOfWeek.Friendly(),
						Color    = day == DateTime.Now.Date ? "Blue" : "Gainsboro",
						ScheduleDate = day,
						ScheduleEvents = events.Where(e => e.EventDate.Date == day.Date)
						   .Select(x =>
							{
								// Sets the flag on the fetched event objects themselves, as a side
								// effect of building the day list.
								x.CanWrite = _lazyCanWrite.Value;
								return x;
							})
						   .OrderByDescending(e => e.EventDate)
						   .ThenBy(e => e.StartAt)
						   .ToObservableCollection()
					};
					// Days without events are skipped, so Days holds only days that have events.
					if (schedule.ScheduleEvents.Any()) Days.Add(schedule);
				}

				UxState = Days.Any() ? UxState.Items : UxState.Empty;
			},
			this.WhenAnyValue(e => e.StartOn, e => e.EndsOn, e => e.OwnerId)
			   .Select(e =>
				{
					// Whenever an input changes, UxState is recomputed from the current Days
					// before the can-execute value is produced.
					UxState = Days.Any() ? UxState.Items : UxState.Empty;
					// Refresh is allowed only when both dates differ from DateTime.MinValue and
					// the owner id is neither default nor empty.
					return e is { Item1: {} startOn, Item2: {} endsOn, Item3: var ownerId }
					       && (startOn != DateTime.MinValue && endsOn != DateTime.MinValue)
					       && (ownerId != default && !ownerId.IsEmpty);
				}));

	   // On a failed refresh the message is shown and Days is emptied, so no partial week stays on
	   // screen.
	   RefreshDays.ThrownExceptions.Subscribe(exception =>
	   {
		   ErrorText    = exception.Message;
		   UxState    = UxState.Error;
		   Days.Clear();
	   });
	   RefreshDays.IsExecuting.Subscribe(e =>
	   {
		   // Loading appears only while the first load runs with nothing to show; once execution
		   // ends, an Error state set by the handler is kept.
		   if (e && !Days.Any()) { UxState = UxState.Loading; return; }
		   if (!e && UxState == UxState.Error) return;
		   if (Days.Any()) { UxState        = UxState.Items; return; }
		   UxState = UxState.Empty;
	   });
		RunTitle = ReactiveCommand.CreateFromTask(
			async cancellationToken =>
			{
				// Lookup failures are logged and swallowed, so the title keeps its previous value.
				try
				{
					if (_ownerId is { IsEmpty: false })
						switch (owner)
						{
							case ScheduleOwner.Group:
								var group =
									await groups.ByIdAsync(_ownerId,
										default);
								// The name is used only when the returned group is a
								// GroupUpdateForm; otherwise the format receives null for it.
								Title =
									string.Format(
										R.Schedules__0_____1_,
										(group as GroupUpdateForm)
										   ?.Name,
										group?.Track?.Number);
								break;

							case ScheduleOwner.Staff:
							{
								var staff =
									await staffs.ByIdAsync(_ownerId,
										default);
								Title = string.Format(
									R._0__Schedules,
									staff?.Account?.FullName);
								break;
							}

							case ScheduleOwner.Student:
							{
								var student =
									await students.ByIdAsync(_ownerId,
										default);
								Title = string.Format(
									R._0__Schedules,
									student?.Account.FullName);
								break;
							}

							// Preview titles come from the group, the same as for Group.
							case ScheduleOwner.Preview:
							{
								var groupModel =
									await groups.ByIdAsync(_ownerId,
										default);
								Title =
									string.Format(
										R.Schedules__0_____1_,
										(groupModel as GroupUpdateForm)
										   ?.Name,
										groupModel?.Track
										   ?.Number);
								break;
							}

							default:
								throw new ArgumentOutOfRangeException(
									nameof(owner), owner, null);
						}
				}
				catch (Exception ex)
				{
					WpfLogger.Log(ex);
				}
			}
		);

		// Throttling on the main-thread scheduler waits until 500 ms pass with no change, so a
		// burst of edits causes one refresh. The filter then drops empty owners after TitleText
		// has been updated.
		this.WhenAnyValue(e => e.OwnerId, e => e.StartOn, e => e.EndsOn)
		   .Throttle(TimeSpan.FromMilliseconds(500),
			    RxSchedulers.MainThreadScheduler)
		   .DistinctUntilChanged()
		   .Do(e => TitleText = e.Item1.IsEmpty ? R.No_group_selected
			                    : R.No_Schedule_Found)
		   .Where(a => _ownerId is not { IsEmpty: true })
		   .Select(_ => Unit.Default)
		   .InvokeCommand(
				ReactiveCommand.CreateCombined([RunTitle, RefreshDays]));
	}

	private Id _ownerId;

	public Id OrganizationId
	{
		get;
		set => this.RaiseAndSetIfChanged(ref field, value);
	}

	public ObservableCollection<DaySchedule> Days { get; set; } = [];

	public Id OwnerId
	{
		get => _ownerId;
		set => this.RaiseAndSetIfChanged(ref _ownerId, value);
	}

	/// <summary>
	/// Defaults to the current week, with the end pushed to the end of its last day.
	/// </summary>
	private DateTime _startOn = DateTime.Today.StartOfWeek(), _endsOn = DateTime.Today.EndOfWeek()
		                                                                  .EndOfDay();

	public DateTime StartOn
	{
		get => _startOn;
		set => this.RaiseAndSetIfChanged(ref _startOn, value);
	}

	public DateTime EndsOn
	{
		get => _endsOn;
		set => this.RaiseAndSetIfChanged(ref _endsOn, value);
	}

	public ReactiveCommand<Unit, Unit> RunTitle { get; }
	public ReactiveCommand<Unit, Unit> RefreshDays { get; }
}
