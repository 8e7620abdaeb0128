/*
 * Loads the attendance list for one scheduled lesson on one day and titles the screen after that
 * lesson. Setting EventId and EventDate drives everything. A 500 ms throttled pipeline first
 * starts a schedule lookup for the title, then invokes the list command. That command's
 * can-execute check needs both values to be set.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Evaluations.Assiduity;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
///   Event participants (Event participation list by students)
///   for attendants handling
/// </summary>
public class AttendantsViewModel : ReactiveListView<AssiduityModel>
{
    
    /// <summary>
    /// The loader and the title lookup read both fields when they run, so they use whatever values
    /// are current at that moment.
    /// </summary>
    private DateTimeOffset _eventDate;
    private Id             _eventId;

    /// <summary>
    ///   ctor
    /// </summary>
    public AttendantsViewModel()
    {
        Title = Lang.Attendances;

        // Only the calendar date is sent, so an EventDate at 14:30 is passed as midnight of that
        // day. The can-execute check puts the view in the NoData state whenever either value is
        // missing.
        Command = Of(() => App.GetOrDefault<AssiduityClient>().Attendants(_eventId, _eventDate.Date),
                    this.WhenAnyValue(e => e.EventDate, e => e.EventId)
                        .Select(e =>
                                {
                                    if(e.Item1 != default && !e.Item2.IsEmpty) return true;

                                    UxState = UxState.NoData;

                                    return false;
                                })
                   );

        // Set window title if there is a schedule event
        this.WhenAnyValue(e => e.EventDate, e => e.EventId)
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Where(e => e.Item1 != default && !e.Item2.IsEmpty)
            .DistinctUntilChanged()
            .Do(async _ =>
                {
                    // Do does not await this lambda, so the command below is invoked without
                    // waiting for it. The title changes whenever the lookup finishes and falls
                    // back to the generic attendance-taking title when no event comes back.
                    var @event = await App.Get<ScheduleClient>()
                                          .ByIdAsync(_eventId)
                                          .NoThrow();
                    if(@event == default)
                        Title = Lang.Attendance_taking;
                    else
                        Title = string.Format(Lang.ViewModel__0__of__1__on__2_,
                                              @event.Activity.Name,
                                              @event.Discipline.Name,
                                              _eventDate.Date.ToShortDateString());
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
