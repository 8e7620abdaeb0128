/*
 * Loads a tree of track groups for one staff member through the discipline client, and reloads
 * when StaffId settles on a new value. The command's running, result and error streams are mapped
 * onto UxState and ErrorText. OnLoaded fires when a load completes.
 */
using galneTra.Academics.ViewModels.Branches.Tracks;
using galneTra.App.Sdk.Branches;
using galneTra.App.Sdk.Studies;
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

public class DisciplinesTreeViewModel : ReactiveListView<TrackGroupsModel, TrackModel, TrackClient> {

    private Id _staffId;

    public DisciplinesTreeViewModel() {

        Title = R. Disciplines;
        UxState = UxState. Void;

        Command = Of(
            () => App.Get<DisciplineClient>().ByTracks(
                e => e.StaffId = StaffId),
            this.WhenAnyValue(e => e.StaffId)
                .Select(e => {
                    // A default StaffId disables the command and, as a side effect of this guard,
                    // marks the view Empty.
                    if (e != default)
                        return true;
                    UxState = UxState. Empty;
                    return false;
                }),
            onCompleted: () => OnLoaded?.Invoke(this, EventArgs.Empty));

        Command.IsExecuting
            .Subscribe(e => {
                // The view is Void only while a load runs on an empty list; once the load stops,
                // it is Done if any items arrived and Empty otherwise.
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

        // Only the last StaffId after 500 ms with no further changes gets through; setting A then
        // B within that window loads B once, and DistinctUntilChanged skips a settled value equal
        // to the previous one.
        Rx.Throttle(
                this.WhenAnyValue(
                    e => e.StaffId),
                TimeSpan.FromMilliseconds(500),
                RxSchedulers.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(
                _ =>
                    Unit.Default)
            .InvokeCommand(Command);
    }

    public EventHandler OnLoaded { get; set; }

    public Id StaffId {
        get => _staffId;
        set => this.RaiseAndSetIfChanged(
            ref _staffId, value);
    }
}
