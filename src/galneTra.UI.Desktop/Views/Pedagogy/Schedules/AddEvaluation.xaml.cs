/*
 * Shows the evaluation form. The constructor builds an AddScheduleViewModel for the group, passing
 * true as its third argument, and both command handlers read that view model back from
 * DataContext. Executing sends the view model's form through ScheduleClient.AddAsync. Then is
 * given two callbacks: one closes the form, and the other shows the error.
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

public partial class AddEvaluation : FormBase<AddEvaluation>
{
  public AddEvaluation(Id groupId, Id id = default)
  {
    InitializeComponent();

    Tracky.TrackPageView(this);

    Title = Lang.New_Evaluation;
    DataContext = new AddScheduleViewModel(groupId, id, true);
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
    // Casting a null DataContext yields null, so the command stays disabled until a view model is
    // set.
    e.CanExecute = ((AddScheduleViewModel) DataContext)?.CanExecute() ?? false;
    e.Handled = true;
  }
}
