using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.ViewModels.Scheduling.DateSpans;
using galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using ReactiveUI;
using ReactiveUI.Wpf;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Settings.Holidays;

/// <summary>
/// Represents a user control that provides the user interface for adding a new holiday entry within the application.
/// </summary>
/// <remarks>The AddHoliday control is typically used as part of a settings or data entry panel, allowing users to
/// input details for a new holiday. It inherits from a base form control that provides standard form behaviors and
/// integrates with the application's MVVM architecture. Use this control where holiday management features are
/// required.</remarks>
public partial class AddHoliday : FormBase<AddHoliday, DateSpanClient, DateSpanModel, DateSpanCreateForm, DateSpanUpdateForm>, IViewFor
{
    /// <summary>
    /// Initializes a new instance of the AddHoliday class and sets up its data context and introductory description for
    /// adding a new holiday.
    /// </summary>
    /// <remarks>This constructor prepares the AddHoliday control for user interaction by initializing UI
    /// components, setting the data context, and configuring the form title and description to guide users through the
    /// holiday creation process.</remarks>
    public AddHoliday()
    {
        // The form is preset for the current organization, with empty name and description. The
        // default range runs from today to the end of today, and the start and end times are left
        // at default, giving a single-day holiday unless the user changes it.
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // The control is its own DataContext, which fits ViewModel returning this below. The form
        // grid gets its own DataContext separately.
        this.DataContext = this;

        Title = R.Add_new_Holiday;
        Description = R.Create_a_new_holiday_for_your_school_ + Environment.NewLine +
        R.You_can_create_a_single_day_holiday_or_a_range_of_holidays_ + Environment.NewLine +
        R.You_can_also_create_breaks_time_by_also_selecting_a_time_range_;

        //We preset form default values
        _form.DataContext = new DateSpanCreateForm
        {
            OrganizationId = App.Settings.Workspace.Account.OrganizationId,
            Name = string.Empty,
            Description = string.Empty,
            RRule = new RRuleCreateForm
            {
                StartOn = DateTime.Today,
                EndsOn = DateTime.Today.EndOfDay(),
                StartAt = default,
                EndsAt = default
            }
        };
    }
    /// <summary>
    /// The setter ignores assignments, so the view model is always this control.
    /// </summary>
    public object ViewModel { get => this; set { } }
    /// <summary>
    /// This is async void because it overrides an event handler. Save receives the grid whose
    /// DataContext holds the create form.
    /// </summary>
    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
    {
        await Save(_form);
    }
}
