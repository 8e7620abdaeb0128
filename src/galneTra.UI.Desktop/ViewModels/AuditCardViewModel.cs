/*
 * Shows how many audit records one staff member produced over a date range, split into all
 * activities, additions, edits and deletions. Choosing a staff member and both dates feeds a
 * filtered, de-duplicated, 500 ms throttled pipeline that runs a single command. The command
 * queries the four counts one after another and publishes each as text as soon as it arrives. Any
 * exception from those queries puts the card into the error state with the exception's message.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Staffs;
using ReactiveUI;

namespace galneTra.UI.Desktop.ViewModels;

/// <summary>
///   Get all user actions over a period of time
///   Card short information about user actions
/// </summary>
public sealed class AuditCardViewModel : ReactiveModelView
{

    /// <summary>
    /// Selection and period are set from outside. The command reads the date fields when it runs,
    /// not the values that triggered it.
    /// </summary>
    private StaffModel _staff;
    private DateTime   _startOn;
    private DateTime   _endsOn;

    /// <summary>
    /// Counts are kept as display-ready strings and stay null until a query sets them.
    /// </summary>
    private string _activitiesCount;
    private string _addsCount;
    private string _deletesCount;
    private string _editsCount;

    /// <summary>
    ///   ctor
    /// </summary>
    public AuditCardViewModel()
    {
        Title = Lang.User_Activities;

        // Get actions count over period
        Command = ReactiveCommand.CreateFromTask(async (CancellationToken _) =>
                                                 {
                                                     var activitiesCount = await App.GetOrDefault<AuditClient>()
                                                                                    .ActivitiesCount(e =>
                                                                                                     {
                                                                                                         // Staff is never null when the pipeline below
                                                                                                         // triggers the command, because the pipeline filters
                                                                                                         // null out. The null-conditional only matters when
                                                                                                         // Command is executed some other way.
                                                                                                         e.StaffId = Staff ?.Id;
                                                                                                     },
                                                                                                     e =>
                                                                                                     {
                                                                                                         // Each query gets three separate filter callbacks,
                                                                                                         // for staff, start and end, all built from the same
                                                                                                         // current fields.
                                                                                                         e.StartOn = _startOn;
                                                                                                     },
                                                                                                     e =>
                                                                                                     {
                                                                                                          // set the query PERIOD, not only a DAY specific number
                                                                                                         e.EndsOn = _endsOn.AddDays(1);
                                                                                                     });
                                                     // Published before the next query starts, so the
                                                     // card fills in one count at a time.
                                                     ActivitiesCount = activitiesCount.ToString();

                                                     var addsCount = await App.GetOrDefault<AuditClient>()
                                                                              .AddsCount(e =>
                                                                                         {
                                                                                             e.StaffId = Staff ?.Id;
                                                                                         },
                                                                                         e =>
                                                                                         {
                                                                                             e.StartOn = _startOn;
                                                                                         },
                                                                                         e =>
                                                                                         {
                                                                                             // Adds one day like the first query. Picking the
                                                                                             // same date for StartOn and EndsOn therefore sends a
                                                                                             // one-day span, such as the 3rd to the 4th, rather
                                                                                             // than an empty range.
                                                                                             e.EndsOn = _endsOn.AddDays(1);
                                                                                         });
                                                     AddsCount = addsCount.ToString();

                                                     // Edits and deletions follow the same pattern with
                                                     // the same three filters.
                                                     var editsCount = await App.GetOrDefault<AuditClient>()
                                                                               .EditsCount(e =>
                                                                                           {
                                                                                               e.StaffId = Staff ?.Id;
                                                                                           },
                                                                                           e =>
                                                                                           {
                                                                                               e.StartOn = _startOn;
                                                                                           },
                                                                                           e =>
                                                                                           {
                                                                                               e.EndsOn = _endsOn.AddDays(1);
                                                                                           });
                                                     EditsCount = editsCount.ToString();

                                                     var deletesCount = await App.GetOrDefault<AuditClient>()
                                                                                 .DeletesCount(e =>
                                                                                               {
                                                                                                   e.StaffId = Staff ?.Id;
                                                                                               },
                                                                                               e =>
                                                                                               {
                                                                                                   e.StartOn = _startOn;
                                                                                               },
                                                                                               e =>
                                                                                               {
                                                                                                   e.EndsOn = _endsOn.AddDays(1);
                                                                                               });
                                                     DeletesCount = deletesCount.ToString();

                                                 });

        // Only command failures reach here. The card switches to the error state and shows the
        // exception message, while counts already set keep their values.
        Command.ThrownExceptions
               .Subscribe(e =>
                          {
                              UxState   = UxState.Error;
                              ErrorText = e.Message;
                          });

        // Start reading when staff is selected and the period is set
        this.WhenAnyValue(e => e.Staff,
                          e => e.StartOn,
                          e => e.EndsOn)
            .Where(e => e.Item1 != null && e.Item2 != default && e.Item3 != default)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
            .Select(_ => Unit.Default)
            .InvokeCommand(Command);
    }



    /// <summary>
    /// Setting this or either date raises a change notification that feeds the trigger pipeline.
    /// </summary>
    public StaffModel Staff
    {
        get => _staff;
        set => this.RaiseAndSetIfChanged(ref _staff, value);
    }



    /// <summary>
    /// The pipeline compares this with default to decide whether the period is set, so
    /// DateTime.MinValue counts as not chosen.
    /// </summary>
    public DateTime StartOn
    {
        get => _startOn; 
        set => this.RaiseAndSetIfChanged(ref _startOn, value);
    }



    /// <summary>
    /// End of the period as picked; each query adds one day to it.
    /// </summary>
    public DateTime EndsOn
    {
        get => _endsOn;
        set => this.RaiseAndSetIfChanged(ref _endsOn, value);
    }



    public string ActivitiesCount
    {
        get => _activitiesCount;
        set => this.RaiseAndSetIfChanged(ref _activitiesCount, value);
    }



    public string AddsCount
    {
        get => _addsCount;
        set => this.RaiseAndSetIfChanged(ref _addsCount, value);
    }



    public string EditsCount
    {
        get => _editsCount;
        set => this.RaiseAndSetIfChanged(ref _editsCount, value);
    }



    public string DeletesCount
    {
        get => _deletesCount;
        set => this.RaiseAndSetIfChanged(ref _deletesCount, value);
    }

}
