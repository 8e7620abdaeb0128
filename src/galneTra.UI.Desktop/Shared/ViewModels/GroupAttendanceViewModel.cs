/*
 * Keeps five attendance figures for one group over a date range in step with three inputs: a group
 * id, a start date and an end date. A change to any input, once 500 ms pass with no further
 * change, runs a reactive command. The command needs a non-empty id and two non-default dates. It
 * queries an AssiduityClient and turns each result into display text. UxState is Loading while it
 * runs, Data when a pass ends on current inputs, Error when a query throws, and Idle when an input
 * becomes invalid.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using Humanizer;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Shared.ViewModels;
public sealed class GroupAttendanceViewModel : ReactiveModelView
{
    #region Declarations

    /// <summary>
    /// The command reads these fields directly, not the properties, so it can compare its copies
    /// with the latest values after each pass.
    /// </summary>
    private DateTime _endsOn;
    private Id _groupId;
    private DateTime _startOn;

    #endregion

    #region Constructors
    /// <summary>
    /// The service is captured by the command and used for every query of every pass.
    /// </summary>
    public GroupAttendanceViewModel(AssiduityClient service)
    {
        Title = R.GroupAttendanceViewModel_Attendances;

        // The five queries run one after another, and each filter reads the values copied from the
        // fields at the start of a pass; if the fields change during a pass, the queries run again.
        // A display property is set as soon as its own query returns.
        Command = ReactiveCommand.CreateFromTask(async _ =>
        {
            Id groupId;
            DateTime startOn;
            DateTime endsOn;
            bool changed;

            // The loop is needed because ReactiveCommand reports it cannot execute while a run is
            // in progress, so a trigger that arrives mid-run is dropped instead of queued.
            do
            {
                groupId = _groupId;
                startOn = _startOn;
                endsOn = _endsOn;

                var scheduleLoad = await service
                .GroupScheduleLoad(new Action<QueryFilter>[]
                {
                    e =>
                    {
                        e.GroupId = groupId;
                    },
                    e =>
                    {
                        e.StartOn = startOn;
                    },
                    e =>
                    {
                        e.EndsOn = endsOn;
                    }
                });

                ScheduleLoad = scheduleLoad.Humanize();

                var absents = await service
                .GroupAbsentsCount(new Action<QueryFilter>[]
                {
                    e =>
                    {
                        e.GroupId = groupId;
                    },
                    e =>
                    {
                        e.StartOn = startOn;
                    },
                    e =>
                    {
                        e.EndsOn = endsOn;
                    }
                });

                // The resource string is used as the numeric format for the count.
                Absents = absents.ToString(R.X__times);

                var rate = await service
                .GroupAttendanceRate(new Action<QueryFilter>[]
                {
                    e =>
                    {
                        e.GroupId = groupId;
                    },
                    e =>
                    {
                        e.StartOn = startOn;
                    },
                    e =>
                    {
                        e.EndsOn = endsOn;
                    }
                });

                // F2 keeps two decimals in the current culture, so a rate of 87.456 shows as 87.46
                // followed by a percent sign.
                AttendanceRate = $"{rate:F2} %";

                // Read once and used as a composite format below, with the tardiness count filling
                // its {0} placeholder.
                var xTimes = R.X_times;

                var tardiness = await service
                .GroupTardinessCount(new Action<QueryFilter>[]
                {
                    e =>
                    {
                        e.GroupId = groupId;
                    },
                    e =>
                    {
                        e.StartOn = startOn;
                    },
                    e =>
                    {
                        e.EndsOn = endsOn;
                    }
                });

                Tardiness = string.Format(xTimes, tardiness);

                var tardinessRate = await service
                .GroupTardinessRate(new Action<QueryFilter>[]
                {
                    e =>
                    {
                        e.GroupId = groupId;
                    },
                    e =>
                    {
                        e.StartOn = startOn;
                    },
                    e =>
                    {
                        e.EndsOn = endsOn;
                    }
                });

                TardinessRate = $"{tardinessRate:F2} %";

                // For example, if GroupId is set to a new id while GroupTardinessRate is awaited,
                // changed is true and, if all three fields are still valid, every query runs again
                // with the new id.
                changed = !groupId.Equals(_groupId) || startOn != _startOn || endsOn != _endsOn;
            }
            while (changed && _groupId.IsEmpty == false && _startOn != default && _endsOn != default);

            // The loop ends with changed still true only when the new inputs are invalid; Data is
            // then not set, so UxState keeps the Idle value set when the inputs became invalid.
            if (changed) return;

            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Data;
        },
        this.WhenAnyValue(
            x => x.GroupId,
            x => x.StartOn,
            x => x.EndsOn,
            (groupId, startOn, endsOn) =>
            {
                // This selector runs on every change to the three properties, so besides deciding
                // can-execute it resets UxState to Idle whenever an input is cleared or left at
                // default.
                if (groupId.IsEmpty == false && startOn != default && endsOn != default) return true;
                else
                {
                    UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Idle;
                    return false;
                }
            }));

        // Subscribing here keeps ReactiveUI from sending a failed query to its default exception
        // handler; the message is shown and logged instead.
        Command
        .ThrownExceptions
        .SubscribeOn(RxSchedulers.TaskpoolScheduler)
        .Subscribe(exception =>
        {
            UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Error;

            ErrorText = exception.Message;
            exception.Log();
        });

        Command
        .IsExecuting
        .Subscribe(b =>
        {
            // Only the start of a run is mapped here; the end state comes from the command body or
            // the error handler.
            if (b == true) UxState = galneTra.Platform.Standard.Models.Shared.Enums.UxState.Loading;
        });

        // Throttle waits for 500 ms of quiet so that several quick edits trigger one run.
        // DistinctUntilChanged then skips a settled triple equal to the previous one, as when
        // StartOn is changed and set back. InvokeCommand does nothing while can-execute is false.
        this.WhenAnyValue(
            x => x.GroupId,
            x => x.StartOn,
            x => x.EndsOn)
        .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
        .DistinctUntilChanged()
        .Select(_ => Unit.Default)
        .InvokeCommand(Command);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Each input setter raises a change only when the value differs, and that change feeds both
    /// the can-execute check and the throttled trigger.
    /// </summary>
    public Id GroupId
    {
        get => _groupId;
        set
        {
            this.RaiseAndSetIfChanged(ref _groupId, value);
        }
    }

    public DateTime StartOn
    {
        get => _startOn;
        set
        {
            this.RaiseAndSetIfChanged(ref _startOn, value);
        }
    }

    public DateTime EndsOn
    {
        get => _endsOn;
        set
        {
            this.RaiseAndSetIfChanged(ref _endsOn, value);
        }
    }

    /// <summary>
    /// The five display strings below are written only by the command, each right after its own
    /// query returns.
    /// </summary>
    private string? _scheduleLoad;

    public string? ScheduleLoad
    {
        get => _scheduleLoad;
        set
        {
            this.RaiseAndSetIfChanged(ref _scheduleLoad, value);
        }
    }
    private string? _absents;

    public string? Absents
    {
        get => _absents;
        set
        {
            this.RaiseAndSetIfChanged(ref _absents, value);
        }
    }
    private string? _attendanceRate;

    public string? AttendanceRate
    {
        get => _attendanceRate;
        set
        {
            this.RaiseAndSetIfChanged(ref _attendanceRate, value);
        }
    }
    private string? _tardiness;

    public string? Tardiness
    {
        get => _tardiness;
        set
        {
            this.RaiseAndSetIfChanged(ref _tardiness, value);
        }
    }
    private string? _tardinessRate;

    public string? TardinessRate
    {
        get => _tardinessRate;
        set
        {
            this.RaiseAndSetIfChanged(ref _tardinessRate, value);
        }
    }

    #endregion
}
