/*
 * Shows one staff member's pay and attendance summary through a StaffSummaryViewModel built from
 * paycheck, salary and assiduity clients. The view model becomes this control's DataContext, and a
 * DataContext handler copies it into the ViewModel dependency property. StaffId, StartOn and
 * EndsOn pass straight through to that view model. When its UxState changes, DateSelectionChanged
 * fires with the current StaffId. Choosing a salary interval sends a JSON Patch for that staff
 * member's job position.
 */
using System.Reactive.Linq;
using ReactiveUI;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using Microsoft.AspNetCore.JsonPatch;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.UI.Desktop.Views.Staffs;

public partial class StaffSummary : UserControl, IViewFor<StaffSummaryViewModel>, galneTra.Platform.Standard.Models.Definition.Shared.IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(StaffSummaryViewModel), typeof(StaffSummary), new PropertyMetadata(default));
    /// <summary>
    /// These pass-throughs need ViewModel to be set first, so they must not be used before the
    /// constructor has assigned DataContext.
    /// </summary>
    public galneTra.Platform.Standard.Models.Indentifier.Id StaffId { get => ViewModel.StaffId; set => ViewModel.StaffId = value; }
    public DateTime StartOn { get => ViewModel.StartOn; set => ViewModel.StartOn = value; }
    public DateTime EndsOn { get => ViewModel.EndsOn; set => ViewModel.EndsOn = value; }

    public StaffSummary()
    {
        InitializeComponent();
        
        Tracky.TrackPageView(this);
        
        // This handler is added before DataContext is assigned below, so that assignment fills
        // ViewModel.
        DataContextChanged += (_, _) => ViewModel = DataContext as StaffSummaryViewModel;

        // Skip(1) drops the first value WhenAnyValue emits. Throttle keeps only the last change
        // after one quiet second, so three changes within 0.5 s raise the event once.
        this.WhenAnyValue(_ => _.ViewModel.UxState)
            .Skip(1) //Ignore First
            .Throttle(TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
            .Subscribe(_ =>
            {
                var uiState = ViewModel.UxState;
                
                // A settle on UxState.None raises no event.
                if(uiState is UxState.None)
                    return;

                DateSelectionChanged?.Invoke(this, new(StaffId));
            });
            

        DataContext = new StaffSummaryViewModel(
            App.Get<Sdk.Hr.PaycheckClient>(),
            App.Get<Sdk.Hr.SalaryClient>(), 
            App.Get<Sdk.Evaluations.AssiduityClient>());
    }
    
    public event EventHandler<EventArgs<Id>> DateSelectionChanged;

    async void _Recurrence_OnSelectionChanged(object sender, SelectionChangedEventArgs v)
    {
        // Nothing is sent when no interval is selected or no staff member is set.
        if ((v.Source as ComboBox)!.SelectedValue is null || StaffId == Id.Empty)
            return;

        await App.Get<JobPositionClient>().PatchAsync(StaffId,patch =>
        {
            // Only the SalaryTimeInterval field is replaced, with the selected value cast to
            // TimeInterval.
            patch.Replace<TimeInterval>(e => e.SalaryTimeInterval, (TimeInterval)(v.Source as ComboBox)!.SelectedValue);
        });
    }
    
    public void Refresh() => ViewModel?.Refresh();

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // Any value that is not a StaffSummaryViewModel makes this cast throw.
        set => ViewModel = (StaffSummaryViewModel)value;
    }

    public StaffSummaryViewModel ViewModel
    {
        get => (StaffSummaryViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
