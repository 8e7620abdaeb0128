/*
 * Creates an evaluation schedule for a group. The constructor binds an AddScheduleViewModel built
 * with its flag set to true. CanExecute enables submit only when that view model allows it.
 * Executed posts the view model's form through ScheduleClient.AddAsync, closing the window or
 * showing the error.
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
///     Interaction logic for AddEvaluation.xaml
/// </summary>
public partial class AddEvaluation : FormBase<
    AddEvaluation,
    ScheduleClient,
    ScheduleModel,
    ScheduleCreateForm,
    ScheduleUpdateForm>
{
    public AddEvaluation(Id groupId, Id id = default)
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        Title = R.New_Evaluation;
        Description = R.Evaluation_Description;

        // Assigned synchronously, so CanExecute and Executed always find the view model already in
        // place. Passing true is what sets this form apart from AddSchedule.
        DataContext = new AddScheduleViewModel(groupId, id, true);
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        try
        {
            _footer.UxState = UxState.Loading;

            // The first callback closes this form and the second shows the error it receives.
            await App.GetOrDefault<ScheduleClient>().AddAsync(((AddScheduleViewModel)DataContext).GetForm())
                .Then(() => App.CloseForm(this), async e => await App.ShowError(e));
        }
        finally
        {
            // Runs even if AddAsync or the error display throws, so the footer never stays in the
            // loading state.
            _footer.UxState = UxState.Ready;
        }
    }

    protected override void CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // A null DataContext yields false, which keeps submit disabled.
        e.CanExecute = ((AddScheduleViewModel?)DataContext)?.CanExecute() ?? false;

        e.Handled = true;
    }
}
