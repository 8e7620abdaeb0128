/*
 * Follows the same flow as the evaluation form but passes false as the view model's third
 * argument. AddScheduleViewModel holds the input, and CanExecute gates the command on it. Executed
 * posts GetForm() through ScheduleClient.AddAsync and closes the form through the Then callback.
 */
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Scheduling.Schedules;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.ViewModels;
using System;
using System.Windows;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

public partial class AddSchedule : FormBase<AddSchedule>
{
  public AddSchedule(Id groupId, Id id = default)
  {
    InitializeComponent();

    Tracky.TrackPageView(this);

    // The title and view model are set in a later dispatcher pass, so the constructor returns
    // before either exists.
    Dispatcher.InvokeAsync(async () => {
      Title = Lang.Plan_a_Schedule;
      DataContext = new AddScheduleViewModel(groupId, id, false);
    });
  }

  protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
  {
    Tracky.TrackClick(this, nameof(Executed));

    await App.GetOrDefault<ScheduleClient>()
             .AddAsync(((AddScheduleViewModel) DataContext).GetForm())
             .Then(() => App.CloseForm(this), async e => await App.ShowError(e));
  }

  protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
  {
    // Until that dispatcher pass runs, DataContext is null and the command reports false.
    e.CanExecute = (DataContext as AddScheduleViewModel)?.CanExecute() ?? false;
    e.Handled = true;
  }
}
