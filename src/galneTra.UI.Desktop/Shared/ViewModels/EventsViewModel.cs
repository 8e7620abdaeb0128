/*
 * Loads a tree of timetable events for one staff member between two dates through the assiduity
 * client, optionally limited to exams. StartOn, EndsOn and StaffId feed both the command's guard
 * and a throttled pipeline that invokes the command, so a load needs all three to be set. The
 * command's running, result and error streams are mapped onto UxState and ErrorText, and OnLoaded
 * fires when a load completes.
 */
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Rx = System.Reactive.Linq.Observable;
using R = galneTra.Academics.ViewModels.Resources.R;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class EventsViewModel : ReactiveListView<TrackGroupsModel, TrackModel, TrackClient> {

    /// <summary>
    /// EndsOn starts at the current time while StartOn starts at default, so no load can run until
    /// StartOn is assigned.
    /// </summary>
    private DateTimeOffset _endsOn = DateTimeOffset.Now;
    private bool _showExamsOnly;
    private Id _staffId;
    private DateTimeOffset _startOn;

    public EventsViewModel() {

        Title = R. Sessions;
        UxState = UxState. Void;

        Command = Of(
            () => App.Get<AssiduityClient>().EventsTree(
                ShowExamsOnly,
                e => e.StaffId = StaffId,
                e => e.StartOn = _startOn.Date,
                e => e.EndsOn = _endsOn.Date),
            this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.StaffId)
                .Select(e => {
                    // All three values must be set; otherwise the command is disabled and the view
                    // shows Empty.
                    if (e.Item1 != default
                        && e.Item2 != default
                        && !e.Item3.IsEmpty)
                        return true;
                    UxState = UxState. Empty;
                    return false;
                }), 
            onCompleted: () => OnLoaded?.Invoke(this, EventArgs.Empty));

        Command.IsExecuting
            .Subscribe(e => {
                UxState = e && !Items.Any()
                    ? UxState. Void
                    : Items.Any()
                        ? UxState. Done
                        : UxState. Empty;
            });

        Command.ThrownExceptions
            .Subscribe(e => {
                UxState = UxState. Failure;
                ErrorText = e.Message;
            });

        Rx.Throttle(
                this.WhenAnyValue(
                    e => e.StartOn,
                    e => e.EndsOn,
                    e => e.StaffId),
                TimeSpan.FromMilliseconds(500),
                RxSchedulers.MainThreadScheduler)
            .Where(
                e => e.Item1 != default &&
                     e.Item2 != default &&
                    !e.Item3.IsEmpty)
            .DistinctUntilChanged()
            .Select(
                _ =>
                    Unit.Default)
            .InvokeCommand(Command);

    }

    public EventHandler OnLoaded { get; set; }

    /// <summary>
    /// Neither pipeline observes this flag, so toggling it only renames the view; the new filter
    /// applies at the next load.
    /// </summary>
    public bool ShowExamsOnly {
        get => _showExamsOnly;
        set {
            this.RaiseAndSetIfChanged(ref _showExamsOnly, value);
            Title = value ? R. Examinations : R. Sessions;
        }
    }

    public Id StaffId {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(
            ref _staffId, value);
    }

    public DateTimeOffset StartOn {
        get => _startOn;
        set => this.RaiseAndSetIfChanged(
            ref _startOn, value);
    }

    public DateTimeOffset EndsOn {
        get => _endsOn;
        set => this.RaiseAndSetIfChanged(
            ref _endsOn, value);
    }

}
