/*
 * Shows attendance statistics for one discipline over a date range. Changing DisciplineId, StartOn
 * or EndsOn, followed by a 500 ms pause, runs Command. Command awaits five service queries in
 * turn, all using the same filter, and formats each result into a display string. Command can run
 * only when all three inputs are set; otherwise UxState becomes Empty. UxState is Busy while
 * Command runs, Acceptable after success, and Failure after an exception, with ErrorText set and
 * the exception logged.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using Humanizer;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.ViewModels
{
    public sealed class DisciplineAttendanceViewModel : ReactiveModelView
    {
        private Id _disciplineId;
        private DateTime _endsOn;
        private DateTime _startOn;
        private string? _scheduleLoad;
        private string? _absents;
        private string? _attendanceRate;
        private string? _tardiness;
        private string? _tardinessRate;

        public DisciplineAttendanceViewModel(AssiduityClient service)
        {
            Title = galneTra.Academics.ViewModels.Resources.R.DisciplineAttendanceViewModel_Attendance;

            // Each query's filter setters read the fields when that query runs, so an input
            // changed mid-run affects the later queries. If a query throws, the strings set before
            // it keep their new values and the rest keep their old ones.
            Command = ReactiveCommand.CreateFromTask(async (CancellationToken _) =>
            {
                TimeSpan time = await service.DisciplineScheduleLoad(
                [
                    e => e.DisciplineId = _disciplineId,
                    e => ((SearchFilter)e).StartOn = _startOn,
                    e => ((SearchFilter)e).EndsOn = _endsOn
                ]);

                // Humanizer renders the span in words at its default precision of one unit, so 90
                // minutes shows as "1 hour".
                ScheduleLoad = time.Humanize();

                int absents = await service.DisciplineAbsentsCount(
                [
                    e => e.DisciplineId = _disciplineId,
                    e => ((SearchFilter)e).StartOn = _startOn,
                    e => ((SearchFilter)e).EndsOn = _endsOn
                ]);

                Absents = string.Format(R._0__times_, absents);

                double rate = await service.DisciplineAttendanceRate(
                [
                    e => e.DisciplineId = _disciplineId,
                    e => ((SearchFilter)e).StartOn = _startOn,
                    e => ((SearchFilter)e).EndsOn = _endsOn
                ]);

                // F2 rounds to two decimals, so 87.456 shows as "87.46 %"; the rate is displayed
                // as returned, without scaling.
                AttendanceRate = $"{rate:F2} %";

                string times = R._0__times_;

                int tardiness = await service.DisciplineTardinessCount(
                [
                    e => e.DisciplineId = _disciplineId,
                    e => ((SearchFilter)e).StartOn = _startOn,
                    e => ((SearchFilter)e).EndsOn = _endsOn
                ]);

                Tardiness = string.Format(times, tardiness);

                double rateTardiness = await service.DisciplineTardinessRate(
                [
                    e => e.DisciplineId = _disciplineId,
                    e => ((SearchFilter)e).StartOn = _startOn,
                    e => ((SearchFilter)e).EndsOn = _endsOn
                ]);

                TardinessRate = $"{rateTardiness:F2} %";

                UxState = UxState.Acceptable;
            },
            this.WhenAnyValue(e => e.DisciplineId, e => e.StartOn, e => e.EndsOn)
                .Select(g =>
                {
                    // Item1 to Item3 are DisciplineId, StartOn and EndsOn, and none may be left at
                    // its default. Setting Empty inside this check blanks the view whenever an
                    // input is cleared.
                    if (g.Item1 != Id.Empty && g.Item2 != default && g.Item3 != default) return true;
                    UxState = UxState.Empty;
                    return false;
                }));

            // Exceptions from any of the five queries arrive here rather than escaping the
            // command.
            Command.ThrownExceptions.SubscribeOn(RxSchedulers.TaskpoolScheduler).
                Subscribe(exception =>
                {
                    UxState = UxState.Failure;
                    ErrorText = exception.Message;
                    WpfLogger.Log(exception);
                });

            // Only the start of execution is handled; the body or the error handler sets the final
            // state.
            Command.IsExecuting.Subscribe(b =>
            {
                if (b) UxState = UxState.Busy;
            });

            // Throttle waits for 500 ms with no further changes, so a burst of edits yields one
            // run. DistinctUntilChanged skips a repeat of the same triple. InvokeCommand runs
            // Command only while its can-execute check is true.
            this.WhenAnyValue(
                e => e.DisciplineId,
                e => e.StartOn,
                e => e.EndsOn)
                .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
                .DistinctUntilChanged()
                .Select(_ => Unit.Default)
                .InvokeCommand(Command);
        }

        /// <summary>
        /// RaiseAndSetIfChanged notifies only when the value actually differs, which drives both
        /// WhenAnyValue pipelines in the constructor.
        /// </summary>
        public Id DisciplineId
        {
            get => _disciplineId;
            set => this.RaiseAndSetIfChanged(ref _disciplineId, value);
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

        /// <summary>
        /// These display strings are written only by Command and stay null until the matching query
        /// succeeds.
        /// </summary>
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
            get => _tardiness;
            set => this.RaiseAndSetIfChanged(ref _tardiness, value);
        }

        public string? TardinessRate
        {
            get => _tardinessRate;
            set => this.RaiseAndSetIfChanged(ref _tardinessRate, value);
        }
    }
}
