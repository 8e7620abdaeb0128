/*
 * Sets up a form for adding a holiday. The window is its own view model and data context, while
 * the inner form is bound to a new create request for the current school, set to run from today to
 * the end of today. Running the form's command passes that form to the shared save routine.
 */
using System;
using galneTra.Platform.Standard.Extensions;
using System.Windows;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Extensions;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.WPF.Shared.Telemetry;
using System.Windows.Input;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Settings.Holidays;

/// <summary>
/// Interaction logic for AddHoliday.xaml
/// </summary>
public partial class AddHoliday : IViewFor
{
    /// <summary>
    /// Returns the window itself and ignores assignments, so the view model always matches the
    /// DataContext set in the constructor.
    /// </summary>
    public object ViewModel
    {
        get => this;
        set { }
    }

    public AddHoliday()
    {
        InitializeComponent();
        this.TrackPageView();

        DataContext = this;

        Title = Lang.Add_new_Holiday;
        SubTitle = Lang.Create_a_new_holiday_for_your_school_ + Environment.NewLine +
                   Lang.You_can_create_a_single_day_holiday_or_a_range_of_holidays_ + Environment.NewLine +
                   Lang.You_can_also_create_breaks_time_by_also_selecting_a_time_range_;

        // The default range covers only today, so saving without edits creates a one-day holiday.
        // StartAt and EndsAt stay at default, so there is no time range unless the user picks one.
        _form.DataContext = new CreateDateSpanForm
        {
            SchoolId = App.Settings.Account.SchoolId,
            Name = string.Empty,
            Description = string.Empty,
            RRule = new CreateRRuleForm
            {
                StartOn = DateTime.Today,
                EndsOn = DateTime.Today.EndOfDay(),
                StartAt = default,
                EndsAt = default
            }
        };
    }

    protected override async void Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The generic arguments give the save routine the client, the model and both form types.
        // The form's bound request travels through _form.
        await Save<DateSpanClient, DateSpanModel, CreateDateSpanForm, UpdateDateSpanForm>(_form);
    }
}
