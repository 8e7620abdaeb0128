/*
 * A dialog that removes a recurring class in one of three ways, each through ScheduleClient, and
 * then closes. Deleting one occurrence posts an exception for the event's date. Deleting all
 * removes the schedule by id. Deleting future occurrences fetches the schedule, moves its
 * recurrence end to the event's date and saves it.
 */
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Telemetry;
using System;
using System.Windows;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

public partial class DeleteSchedule : Window
{
  private readonly ScheduleEvent _scheduleEvent;

  public DeleteSchedule(ScheduleEvent scheduleEvent)
  {
    _scheduleEvent = scheduleEvent;

    InitializeComponent();

    Tracky.TrackPageView(this);

    _title_text.Text = string.Format(Lang.Deleting__0_, _scheduleEvent.Discipline);
  }

  private async void _DELETE_ONE_OCCURRENCE_OnClick(object sender, RoutedEventArgs a)
  {
    Tracky.TrackClick(this, nameof(_DELETE_ONE_OCCURRENCE_OnClick));

    var success = await App.Get<ScheduleClient>().PostException(_scheduleEvent.Id, _scheduleEvent.EventDate);

    // Only the single-occurrence action reports its outcome, and the dialog closes either way.
    if (success)
      App.ShowSuccess(Lang.Deleted_successfully);
    else
      await App.ShowError(Lang.Utils_There_is_an_error__please_retry_later_);

    Close();
  }

  private async void _DELETE_ALL_OCCURRENCE_OnClick(object              sender,
                                                    RoutedEventArgs a)
  {
    Tracky.TrackClick(this, nameof(_DELETE_ALL_OCCURRENCE_OnClick));

    await App.Get<ScheduleClient>().DeleteByIdAsync(_scheduleEvent.Id);

    Close();
  }

  private async void _DELETE_FUTURE_OCCURRENCE_OnClick(object              sender,
                                                       RoutedEventArgs a)
  {
    Tracky.TrackClick(this, nameof(_DELETE_FUTURE_OCCURRENCE_OnClick));

    var scheduleId = await App.Get<ScheduleClient>().ByIdAsync(_scheduleEvent.Id);

    // Only the recurrence end date is changed before the full schedule is sent back.
    scheduleId.RRule.EndsOn = _scheduleEvent.EventDate;
    await App.Get<ScheduleClient>().UpdateAsync(scheduleId);

    Close();
  }
}
