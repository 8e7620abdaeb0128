/*
 * Loads five attendance figures for one group over a date range and exposes them as display
 * strings. Changes to GroupId, StartOn or EndsOn are throttled and fed into a single reactive
 * command. Its can-execute stream sets the Banner state whenever an input is unset. IsExecuting
 * sets Initial while loading, success sets Data, and any exception sets Error with its message.
 * The command reads the backing fields when it runs, so it always queries the latest values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Evaluations;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using galneTra.Platform.Models.ViewModels;
using galneTra.Platform.Components.Shared.Interfaces.ViewModels;
using galneTra.Platform.WPF.ViewModels;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.WPF;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Interfaces.Shared;
using galneTra.Platform.Infrastructure.Standard;
using galneTra.App.Sdk;
using galneTra.UI.Desktop.Shared;

namespace galneTra.UI.Desktop.ViewModels;
public sealed class GroupAttendanceViewModel : ReactiveModelView
{
	public GroupAttendanceViewModel(AssiduityClient service)
	{
		Title = Lang.GroupAttendanceViewModel_Attendances;
		Command = ReactiveCommand
			.CreateFromTask(async (_) =>
			{
				// The five queries run one after another. If one throws, the later figures keep
				// their old values while the earlier ones are already updated.
				ScheduleLoad = (await service.GroupScheduleLoad(_groupId,
					e => e.StartOn = _startOn,
					e => e.EndsOn = _endsOn)).Humanize();

				Absents = (await service.GroupAbsentsCount(_groupId,
					e => e.StartOn = _startOn,
					e => e.EndsOn = _endsOn)).ToString(Lang.X__times);

				// F2 keeps two decimals, so a rate of 87.5 is shown as "87.50 %".
				AttendanceRate = $"{await service.GroupAttendanceRate(_groupId,
					e => e.StartOn = _startOn,
					e => e.EndsOn = _endsOn):F2} %";

				Tardiness = string.Format(Lang.X_times, await service.GroupTardinessCount(_groupId,
					e => e.StartOn = _startOn,
					e => e.EndsOn = _endsOn));

				TardinessRate = $"{await service.GroupTardinessRate(_groupId,
					e => e.StartOn = _startOn,
					e => e.EndsOn = _endsOn):F2} %";

				UxState = UxState.Data;
			}, this.WhenAnyValue(
				e => e.GroupId,
				e => e.StartOn,
				e => e.EndsOn)
			.Select(e =>
			{
				// Item1 to Item3 are GroupId, StartOn and EndsOn. A default DateTime counts as
				// unset, so both dates must be chosen before loading is allowed.
				if (e.Item1.IsEmpty is false && e.Item2 != default && e.Item3 != default)
				{
					return true;
				}
				UxState = UxState.Banner;
				return false;
			}));
		_ = Command
			.ThrownExceptions
			.SubscribeOn(RxApp.TaskpoolScheduler)
			.Subscribe(exception =>
			{
				// The exception's message is shown as is, and it is also logged.
				UxState = UxState.Error;
				ErrorText = exception.Message;
				exception.Log();
			});
		_ = Command
			.IsExecuting
			.Subscribe(b =>
			{
				if (b)
				{
					UxState = UxState.Initial;
				}
			});
		// Throttle waits for 500 ms without changes, so quick edits cause one reload.
		// DistinctUntilChanged drops a repeat of the same triple. InvokeCommand skips execution
		// while the command cannot execute.
		this.WhenAnyValue(
				e => e.GroupId,
				e => e.StartOn,
				e => e.EndsOn)
			.Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
			.DistinctUntilChanged()
			.Select(_ => Command.IsExecuting.Where(isExecuting => !isExecuting).Take(1))
			.Switch()
			.Select(_ => Unit.Default)
			.InvokeCommand(Command);
	}
	public Id GroupId
	{
		get => _groupId;
		set => this.RaiseAndSetIfChanged(ref _groupId, value);
	}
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
	public string? ScheduleLoad
	{
		get => _scheduleLoad;
		set => this.RaiseAndSetIfChanged(ref _scheduleLoad, value);
	}
	public string? Absents
	{
		get => _absents;
		set => this.RaiseAndSetIfChanged(ref _absents, value);
	}
	public string? AttendanceRate
	{
		get => _attendanceRate;
		set => this.RaiseAndSetIfChanged(ref _attendanceRate, value);
	}
	public string? Tardiness
	{
		get => _lates;
		set => this.RaiseAndSetIfChanged(ref _lates, value);
	}
	public string? TardinessRate
	{
		get => _latesRate;
		set => this.RaiseAndSetIfChanged(ref _latesRate, value);
	}
	#region Attributes
	string? _absents;
	string? _attendanceRate;
	DateTime _endsOn;
	Id _groupId;
	string? _lates;
	string? _latesRate;
	string? _scheduleLoad;
	DateTime _startOn;
	#endregion Attributes
}
