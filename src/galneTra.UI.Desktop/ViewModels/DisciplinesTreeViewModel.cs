/*
 * Loads a staff member's disciplines grouped by track and reloads them whenever the staff
 * identifier settles on a new value. The constructor builds the load command from a loader that
 * reads the current staff field at run time and from a boolean stream over StaffId that is false
 * for the default identifier. It then pushes throttled, de-duplicated StaffId changes into that
 * command.
 */
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Tracks;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
/// Represents the view model for a tree view of disciplines grouped by tracks for a given staff member.
/// </summary>
/// <remarks>The disciplines are reloaded whenever the staff identifier changes. When no staff member is
/// selected, the view is put in the no-data state.</remarks>
public class DisciplinesTreeViewModel : ReactiveListView<TrackGroupsModel>
{
    /// <summary>
    /// Initializes a new instance of the DisciplinesTreeViewModel class and wires the load command to the
    /// staff identifier.
    /// </summary>
    public DisciplinesTreeViewModel()
    {
        Title = Lang.Disciplines;

        this.Command = this.Of(() => App.Get<DisciplineClient>().ByTracks(e =>
        {
            // Reads the field when the command runs, so the request always uses the latest StaffId
            // rather than a value captured earlier.
            e.StaffId = this._staffId;
        }), this.WhenAnyValue(e => e.StaffId).Select(e =>
        {
            // A default identifier means no staff member is selected, so the view is put in the
            // no-data state and the stream yields false.
            if (e == default)
            {
                UxState = UxState.NoData;
                return false;
            }

            return true;
        }));

        // Waiting 500 ms on the UI scheduler collapses rapid changes into one load of the last
        // value, and DistinctUntilChanged then drops a value equal to the previous one.
        this.WhenAnyValue(e => e.StaffId).Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .DistinctUntilChanged()
            .Select(static _ => Unit.Default).InvokeCommand(this.Command);
    }

    
    private Id _staffId;
    /// <summary>
    /// Gets or sets the unique identifier for the associated staff member.
    /// </summary>
    /// <remarks>Setting this property will notify observers of any changes to the staff identifier and
    /// triggers a reload of the disciplines.</remarks>
    public Id StaffId
    {
        get => this._staffId;
        // A notification is raised only when the value differs, so assigning the same id never
        // reaches the WhenAnyValue pipelines.
        set => this.RaiseAndSetIfChanged(ref this._staffId, value);
    }
}
