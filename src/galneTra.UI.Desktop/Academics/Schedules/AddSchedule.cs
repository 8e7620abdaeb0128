/*
 * Plans a schedule for a group through the same view model as AddEvaluation, with its flag set to
 * false. The view model is attached after construction. CanExecute tolerates its absence. Executed
 * sends the form through ScheduleClient.AddAsync, then closes the window or shows the error, with
 * the footer showing loading meanwhile.
 */
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.Components.Controls.Inputs;
using galneTra.UI.Desktop.Shared.ViewModels;
using System;
using System.Windows.Input;

namespace galneTra.UI.Desktop.Academics.Schedules;

/// <summary>
///     Interaction logic for AddSchedule.xaml
/// </summary>
public partial class AddSchedule : FormBase<
    AddSchedule,
    ScheduleClient,
    ScheduleModel,
    ScheduleCreateForm,
    ScheduleUpdateForm>
{
    public AddSchedule(Id groupId, Id id = default)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = R.Plan_a_Schedule;
        Description = R.Schedule_Description;

        // Queued on the dispatcher rather than set inline, so DataContext stays null until the
        // queued call runs.
        Dispatcher.InvokeAsync(() => DataContext = new AddScheduleViewModel(groupId, id, false));
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        try
        {
            // Reset to Ready in the finally block below, whether the request succeeds, fails or
            // throws.
            _footer.UxState = UxState.Loading;

            await App.GetOrDefault<ScheduleClient>().AddAsync(((AddScheduleViewModel)DataContext).GetForm())
                .Then(() => App.CloseForm(this), async e => await App.ShowError(e));
        }
        finally
        {
            _footer.UxState = UxState.Ready;
        }
    }

    protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Uses as, so a null or not-yet-assigned DataContext disables the command instead of
        // throwing. This also keeps Executed's direct cast from running before the view model
        // exists.
        e.CanExecute = (DataContext as AddScheduleViewModel)?.CanExecute() ?? false;

        e.Handled = true;
    }
}
