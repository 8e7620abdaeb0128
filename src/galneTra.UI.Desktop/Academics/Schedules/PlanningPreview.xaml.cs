/*
 * WPF window that previews a generated schedule read-only and saves it on confirmation. The
 * constructor keeps the generation form, builds the XAML and sets the captions, then calls Refresh
 * to load that form into the schedule control in Preview mode. When the save command runs,
 * Executed sends the same form to ScheduleClient.Plan and closes the window on success. The
 * ViewModel dependency property exposes the window to ReactiveUI through IViewFor.
 */
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Schedules;

using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.Academics.ViewModels.Scheduling.Schedules.Forms;

using galneTra.App.Sdk.Scheduling;
using galneTra.App.Sdk.Security;

using galneTra.App.Sdk;
using Shared.Components.Controls;
using Shared.Components.Controls.Base;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;

using galneTra.Academics.ViewModels.Resources;

using System;
using System.Windows;
using System.Windows.Input;
using galneTra.Academics.WPF.Shared.Logging;
using ReactiveUI;

/// <summary>
/// 💎 Interaction logic for PlanningPreview.xaml
/// </summary>
public partial class PlanningPreview : FormBase<PlanningPreview, AccountClient, AccountModel, AccountCreateForm, AccountUpdateForm>, IViewFor
{
    /// <summary>
    /// Single input shared by the preview and the save call, so the plan that gets saved is built
    /// from the same form that was shown.
    /// </summary>
    readonly GenerateScheduleForm _generateScheduleForm;
    public PlanningPreview(GenerateScheduleForm generateScheduleForm)
    {
        _generateScheduleForm = generateScheduleForm;

        // Must run before Refresh, because _schedule and _save_button are created by the XAML.
        InitializeComponent();
        
        WpfLogger.TrackPageView(this);
        
        // XAML bindings resolve against this window's own properties.
        DataContext = this;

        Title = R.Generated_Schedule;

        SubTitle = $"{R.Here_is_the_generated_schedule_for_the_selected_classes_and_time_limits}{Environment.NewLine}{R.Please_review_and_confirm_the_schedule_before_saving_it}";
        
        Refresh();
    }
    /// <summary>
    /// The button is disabled while Plan is awaited to block repeat submits; the finally block
    /// re-enables it and restores its caption whether the save succeeds or fails.
    /// </summary>
    protected override async void Executed(object sender, ExecutedRoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        
        try
        {
            _save_button.IsEnabled = false;
            _save_button.Content = R.Saving___;

            await App.Get<ScheduleClient>().Plan(_generateScheduleForm);

            App.ShowSuccess(R.Schedule_plan_has_been_saved_successfully_);

            App.CloseForm(this, true);
        }
        catch (Exception e)
        {
            await App.ShowError(e, true);
        }
        finally
        {
            _save_button.IsEnabled = true;
            _save_button.Content = R.Accept_and_Save;
        }
    }
    public async void Refresh()
    {
        // Loads the unsaved form in Preview mode, then locks the control so the preview cannot be
        // edited.
        _schedule.For(ScheduleOwner.Preview, _generateScheduleForm);

        _schedule.IsReadOnly = true;
    }


    #region Properties

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(PlanningPreview), typeof(PlanningPreview), new PropertyMetadata(null));

    object IViewFor.ViewModel
    {
        get => ViewModel;

        // A null value casts cleanly; any object that is not a PlanningPreview throws
        // InvalidCastException.
        set => ViewModel = (PlanningPreview)value;
    }
    public PlanningPreview ViewModel
    {
        get => (PlanningPreview)GetValue(ViewModelProperty);

        set => SetValue(ViewModelProperty, value);
    }
    #endregion
}
