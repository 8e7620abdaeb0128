/*
 * Shows the attendance list for one scheduled event on one day, with a title naming the event's
 * activity and discipline. Setting EventId and EventDate drives everything: once both are set and
 * have held for 500 ms, the title is looked up and Command reloads the list from AssiduityClient.
 * The gate passed to Of stays closed while either value is unset and marks the view Unavailable.
 */
using DynamicData;
using galneTra.Academics.ViewModels.Evaluations.Assiduity;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.Academics.Reporting;

namespace galneTra.UI.Desktop.Shared.ViewModels;

public class AttendantsViewModel : ReactiveListView<AssiduityModel, AssiduityClient>
{
    private DateTimeOffset _eventDate;
    private Id _eventId;

    public AttendantsViewModel()
    {
        Title = R.Attendances;
        // Only the date part of _eventDate is sent, so two EventDate values on the same day with
        // different times fetch the same list.
        Command = Of(()
            => App.GetOrDefault<AssiduityClient>().Attendants(_eventId, _eventDate.Date),
            this.WhenAnyValue(e => e.EventDate, e => e.EventId).Select(e =>
        {
            // Unavailable is set here as a side effect of the gate, so a cleared id or date also
            // changes the view's state.
            if (e.Item1 != default && !e.Item2.IsEmpty)
                return true;
            UxState = UxState.Unavailable;
            return false;

        }));

        // Setting EventId and then EventDate within 500 ms gives one reload, not two, and
        // DistinctUntilChanged skips a pair equal to the last one loaded.
        this.WhenAnyValue(e => e.EventDate, e => e.EventId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Where(e => e.Item1 != default && !e.Item2.IsEmpty)
            .DistinctUntilChanged()
            .Do(async _ =>
            {
                // Do does not await this async lambda, so the title lookup runs alongside the
                // reload rather than before it. A null schedule falls back to the generic
                // attendance title.
                Title = (await App.Get<ScheduleClient>()
                        .ByIdAsync(_eventId)
                        .NoThrow()) switch
                {
                    null => R.Attendance_taking,
                    var schedule => string.Format(R.ViewModel__0__of__1__on__2_,
                        schedule.Activity.Name, schedule.Discipline.Name,
                        _eventDate.Date.ToShortDateString())
                };
            })
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }

    public Id EventId
    {
        get => _eventId;
        set => this.RaiseAndSetIfChanged(ref _eventId, value);
    }
    public DateTimeOffset EventDate
    {
        get => _eventDate;
        set => this.RaiseAndSetIfChanged(ref _eventDate, value);
    }
}
