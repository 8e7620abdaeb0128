/*
 * Loads six attendance figures for one student or staff member over a date range and exposes them
 * as display strings for a dashboard card. Setting OwnerId, StartOn and EndsOn feeds a throttled
 * stream that runs the single Command. Command's can-execute stream holds it back until all three
 * are set. Command awaits the six client calls one after another and writes each formatted result
 * into its bound property as it arrives. Subscriptions on Command's execution, completion and
 * errors move UxState through Progress, Success or Danger, and Warning is set when inputs are
 * incomplete.
 */
using CommunityToolkit.Mvvm.Input;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Logging;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;

namespace galneTra.UI.Desktop.ViewModels;
public class AssiduityCardViewModel : ReactiveModelView
{

  /// <summary>
  /// Id.Empty means no owner is chosen, and the can-execute check treats it as missing.
  /// </summary>
  private Id _ownerId;

  /// <summary>
  /// DateTime.MinValue, the default, counts as unset for both StartOn and EndsOn.
  /// </summary>
  private DateTime _startOn;

  private DateTime _endsOn;

  private string _attendanceRate;

  private string _lateRate;

  private string _scheduleLoad;

  private string _totalAbsent;

  private string _totalLate;

  private string _weeklyLoad;
  /// <summary>
  /// isStudent is read only here, so the card keeps the student or staff set of calls for its whole
  /// lifetime.
  /// </summary>
  public AssiduityCardViewModel(AssiduityClient client, bool isStudent)
  {
    Title = Lang.AttendanceModelViewModel_Attendance;

    var intent = this.WhenAnyValue(e => e.OwnerId, 
      e => e.StartOn, e => e.EndsOn).Select(g => 
      {
        // This stream is Command's can-execute: it returns false and marks the card as Warning
        // until an owner and both dates are set.
        if(g.Item1 != Id.Empty && g.Item2 != DateTime.MinValue && g.Item3 != DateTime.MinValue) return true;
        UxState = UxState.Warning;
        return false;
      });

    if (isStudent)
    {
      Command = ReactiveCommand.CreateFromTask(async _ =>
      {
        // Fields are read when the command runs, so the values current after the throttle are
        // used. The calls run in sequence, and an exception stops the rest while leaving earlier
        // properties already updated.
        var scheduleLoad = await client.StudentScheduleLoad(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        ScheduleLoad = scheduleLoad.Humanize();

        var weekLyLoad = await client.StudentWeekLyLoad(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        WeeklyLoad = weekLyLoad.Humanize();

        var totalAbsents = await client.StudentAbsentsCount(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TotalAbsent = string.Format(Lang._0__times, totalAbsents);

        var rateAbsents = await client.StudentAttendanceRate(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        // The "P" format multiplies its value by 100, so the service's rate is divided by 100
        // before formatting.
        AttendanceRate = (rateAbsents / 100 ).ToString("P");

        var totalLate = await client.StudentTardinessCount(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TotalLate = string.Format(Lang._0__times, totalLate);

        var rateLate = await client.StudentTardinessRate(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TardinessRate = ( rateLate / 100 ).ToString("P");

      }, intent);
    }
    else 
    {
      Command = ReactiveCommand.CreateFromTask(async _ =>
      {
        var scheduleLoad = await client.StaffScheduleLoad(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        ScheduleLoad = scheduleLoad.Humanize();

        var weekLyLoad = await client.StaffWeekLyLoad(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        WeeklyLoad = weekLyLoad.Humanize();

        var totalAbsents = await client.StaffAbsentsCount(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TotalAbsent = string.Format(Lang._0__times, totalAbsents);

        var rateAbsents = await client.StaffAttendanceRate(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        AttendanceRate = (rateAbsents / 100).ToString("P");

        var totalLate = await client.StaffTardinessCount(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TotalLate = string.Format(Lang._0__times, totalLate);

        var rateLate = await client.StaffTardinessRate(_ownerId, e => e.StartOn = _startOn, e => e.EndsOn = _endsOn);
        TardinessRate = (rateLate / 100).ToString("P");

      }, intent);
    }

    // Emits once after all six calls finish and sets Success on the UI thread.
    Command.SubscribeOn(RxApp.TaskpoolScheduler).ObserveOn(RxApp.MainThreadScheduler).Subscribe(_ => UxState = UxState.Success);
    Command.ThrownExceptions.SubscribeOn (RxApp.TaskpoolScheduler).Subscribe (exception =>
    {
        UxState = UxState.Danger;
        ErrorText = exception.Message;
        Loggy.Log(exception);

    });
    // Only the start of execution is handled here; the end state is left to the Success and Danger
    // subscriptions.
    Command.IsExecuting.Subscribe (b =>
    {
        if (b)
            UxState = UxState.Progress;
    });

    // Edits within 500 ms collapse into one run, so setting owner, start and end together makes
    // one fetch. InvokeCommand skips runs while can-execute is false.
    this.WhenAnyValue(e => e.OwnerId, e => e.StartOn, e => e.EndsOn).
    DistinctUntilChanged().
    Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler).
    Select(_ => System.Reactive.Unit.Default).
    Select(u => Command.IsExecuting.Where(x => !x).Take(1).Select(_ => u)).
    Switch().
    InvokeCommand(Command);
  }

  public Id OwnerId 
  {
    get => _ownerId;
    set => this.RaiseAndSetIfChanged(ref _ownerId, value);
  }

  public string ScheduleLoad
  {
    get => _scheduleLoad;
    set => this.RaiseAndSetIfChanged(ref _scheduleLoad, value);
  }

  public string WeeklyLoad
  {
    get => _weeklyLoad;
    set => this.RaiseAndSetIfChanged(ref _weeklyLoad, value);
  }

  public string TotalLate
  {
    get => _totalLate;
    set => this.RaiseAndSetIfChanged(ref _totalLate, value);
  }

  public string TardinessRate 
  {
    get => _lateRate;
    set => this.RaiseAndSetIfChanged(ref _lateRate, value);
  }

  public string TotalAbsent
  {
    get => _totalAbsent;
    set => this.RaiseAndSetIfChanged(ref _totalAbsent, value);
  }

  public string AttendanceRate
  {
    get => _attendanceRate;
    set => this.RaiseAndSetIfChanged(ref _attendanceRate, value);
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

  public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> Command { get; }
}
