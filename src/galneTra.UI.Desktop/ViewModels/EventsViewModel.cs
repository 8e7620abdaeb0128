/*
 * Loads a staff member's class sessions, or only exams, between two dates, and reloads them when
 * the dates or the staff identifier change. The command's loader reads the private fields when it
 * runs, and the command is given a boolean stream that is false until all three inputs are set. A
 * separate throttled pipeline feeds complete, changed inputs into the command. OnLoaded is raised
 * through the callback passed last to Of.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Evaluations;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Tracks;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
/// Represents the view model for managing and displaying the sessions or examinations of a staff member within a
/// specified date range.
/// </summary>
/// <remarks>The events are reloaded whenever the start date, end date or staff identifier changes and all of
/// them are set. The title reflects whether sessions or examinations are shown.</remarks>
public class EventsViewModel : ReactiveListView<TrackGroupsModel, TrackModel>
{
    /// <summary>
    /// Initializes a new instance of the EventsViewModel class and wires the load command to the date range and
    /// staff identifier.
    /// </summary>
    public EventsViewModel()
    {
        // EndsOn gets a value here, but StartOn and StaffId stay at their defaults, so no load is
        // triggered until a caller sets them.
        this._endsOn = DateTimeOffset.Now;
        Title = Lang.Sessions;
        // Starts in the loading state; the boolean stream switches it to no-data while any input
        // is missing.
        UxState = UxState.Loading;

        // _showExamsOnly is read at run time but is not part of the WhenAnyValue triggers, so
        // toggling ShowExamsOnly changes the next load without starting one.
        this.Command = this.Of(() => App.Get<AssiduityClient>().Query(this._staffId, this._showExamsOnly, e =>
        {
            // Only the calendar date is sent: for example, 14:30 on some day becomes midnight of
            // that same day, and the same applies to EndsOn.
            e.StartOn = this._startOn.Date;
        }, e =>
        {
            e.EndsOn = this._endsOn.Date;
        }), this.WhenAnyValue(e => e.StartOn, e => e.EndsOn, e => e.StaffId).Select(e =>
        {
            // Item1, Item2 and Item3 are StartOn, EndsOn and StaffId; any one of them being
            // default or empty blocks the command.
            if (e.Item1 == default || e.Item2 == default || e.Item3.IsEmpty)
            {
                UxState = UxState.NoData;
                return false;
            }
            return true;
        }), null, () =>
        {
            this.OnLoaded?.Invoke(this, EventArgs.Empty);
        });

        // The throttle turns a burst of edits into one emission. The Where repeats the
        // completeness check so partial inputs never reach the command. DistinctUntilChanged
        // compares the tuple by value, so settling back on the dates and staff already loaded
        // starts no new load.
        this.WhenAnyValue(e => e.StartOn, e => e.EndsOn, e => e.StaffId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Where(e =>
        {
            if (e.Item1 == default || e.Item2 == default || e.Item3.IsEmpty)
            {
                return false;
            }

            return true;
        }).DistinctUntilChanged().Select(static _ => Unit.Default).InvokeCommand(this.Command);
    }

    /// <summary>
    /// Gets or sets the event handler that is invoked when the events have finished loading.
    /// </summary>
    public EventHandler OnLoaded { get; set; }

    
    private bool _showExamsOnly;
    /// <summary>
    /// Gets or sets a value indicating whether only exams should be displayed in the view.
    /// </summary>
    /// <remarks>Changing this property updates the view's title to reflect whether exams or sessions are
    /// being shown.</remarks>
    public bool ShowExamsOnly
    {
        get => this._showExamsOnly;
        set
        {
            this.RaiseAndSetIfChanged(ref this._showExamsOnly, value);
            // Title is assigned even when the value did not change; it switches between the
            // examinations and sessions labels.
            Title = value ? Lang.Examinations : Lang.Sessions;
        }
    }

    private Id _staffId;

    /// <summary>
    /// Gets or sets the identifier of the staff member whose events are shown.
    /// </summary>
    public Id StaffId
    {
        get => this._staffId;
        set => this.RaiseAndSetIfChanged(ref this._staffId, value);
    }

    private DateTimeOffset _startOn;

    /// <summary>
    /// Gets or sets the start date of the time range.
    /// </summary>
    public DateTimeOffset StartOn
    {
        get => this._startOn;
        set => this.RaiseAndSetIfChanged(ref this._startOn, value);
    }

    private DateTimeOffset _endsOn;
    /// <summary>
    /// Gets or sets the end date of the time range.
    /// </summary>
    public DateTimeOffset EndsOn
    {
        get => this._endsOn;
        set => this.RaiseAndSetIfChanged(ref this._endsOn, value);
    }
}
