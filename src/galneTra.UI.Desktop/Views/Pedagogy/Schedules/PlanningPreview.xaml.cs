/*
 * Shows a read-only timetable built from a schedule-generation form, and saves that form when the
 * user accepts. The constructor stores the form and calls Refresh, which hands the form to the
 * embedded timetable view. The Save command is bound in the markup to the only button and runs
 * Executed. Executed sends the same form to the scheduling client and closes the dialog only when
 * that call succeeds.
 */
using System;
using System.Reactive;
using System.Windows;
using galneTra.App.Sdk.Exceptions.Validation;
using galneTra.App.Sdk.Scheduling;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Cards;
using galneTra.Platform.Models.Resources;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Subjects;
using galneTra.Platform.Models.Types;
using galneTra.Platform.ViewModels.Cards.Forms;
using galneTra.Platform.ViewModels.Payments.Forms;
using galneTra.Platform.ViewModels.Scheduling.Schedules.Forms;
using galneTra.Platform.ViewModels.Shared.Components;
using galneTra.Platform.WPF.Models;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components.Base;
using galneTra.UI.Desktop.Components.Shared;
using galneTra.UI.Desktop.Components.Shared.Store;
using galneTra.UI.Desktop.Utils;
using galneTra.UI.Desktop.Views.Finances.Currency;
using galneTra.UI.Desktop.Views.General;
using galneTra.UI.Desktop.Views.Sms;
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.DependencyInjection;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Schedules;

public partial class PlanningPreview : FormBase<PlanningPreview>, IViewFor
{
    public new static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel), typeof(PlanningPreview), typeof(PlanningPreview));
    public PlanningPreview ViewModel { get => (PlanningPreview)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }
    /// <summary>
    /// The setter casts, so assigning anything other than a PlanningPreview through the interface
    /// throws InvalidCastException.
    /// </summary>
    object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (PlanningPreview)value; }
    
    private readonly GenerateScheduleForm _generateScheduleForm;
    
    public PlanningPreview(GenerateScheduleForm generateScheduleForm)
    {
        _generateScheduleForm = generateScheduleForm;
        InitializeComponent();
        Tracky.TrackPageView(this);
        DataContext                = this;
        Title                      = Lang.Generated_Schedule;
        SubTitle = $"{Lang.Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits}{Environment.NewLine}{Lang.Please_review_and_confirm_the_schedule_before_saving_it}";
        // Runs last because it reads the form field and uses the _schedule element, which
        // InitializeComponent creates.
        Refresh();
    }

    protected override async void Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        try
        {
            // The button is the default button, so disabling it also stops Enter from starting a
            // second Plan call while this one is awaited.
            _save_button.IsEnabled = false;
            _save_button.Content   = Lang.Saving___;
            
            await App.Get<ScheduleClient>().Plan(_generateScheduleForm);
            
            App.ShowSuccess(Lang.Schedule_plan_has_been_saved_successfully_);
            // Reached only when Plan returns without throwing, so any failure skips both the
            // success message and the close.
            App.CloseForm(this, true);
        }
        catch (Exception e)
        {
            await App.ShowError(e, true);
        }
        finally
        {
            // Runs on every path, including after a successful close, so the button label is
            // always restored.
            _save_button.IsEnabled = true;
            _save_button.Content   = Lang.Accept_and_Save;
        }
    }

    public async void Refresh()
    {
        _schedule.For(ScheduleOwner.Pedagogy, _generateScheduleForm);
        // Set after loading so the preview cannot be edited, which leaves accepting as the only
        // action.
        _schedule.IsReadOnly = true;
    }
}
