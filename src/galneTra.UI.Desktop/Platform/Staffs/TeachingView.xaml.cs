/*
 * Wraps a TeachingViewModel built on a ScheduleClient and exposes its staff Id, date range and
 * disciplines flag as properties a host page can set. Setting DataContext in the constructor fires
 * the handler that assigns ViewModel, so these properties work as soon as construction ends. A
 * double click on the disciplines list reloads the view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.UI.Desktop.Shared.Extensions.Reactive;
using galneTra.UI.Desktop.Academics.Schedules;
using galneTra.Academics.ViewModels.Scheduling.Enums;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.App.Sdk.Scheduling;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Web;
using ReactiveUI;

namespace galneTra.UI.Desktop.Platform.Staffs;

public partial class TeachingView: IViewFor<TeachingViewModel>, IRefresh
{
    public TeachingView()
    {
        InitializeComponent();
        this.TrackPageView();
        // Must be subscribed before DataContext is assigned on the next line. In the reverse order
        // ViewModel would stay null and the accessors below would throw.
        DataContextChanged += (_, _) => ViewModel = DataContext as TeachingViewModel;
        DataContext = new TeachingViewModel(App.Get<ScheduleClient>());
    }

    private async void Disciplines_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        Refresh();
    }

    /// <summary>
    /// These pass straight through to ViewModel without a null check, so they depend on the
    /// constructor having set it.
    /// </summary>
    public Id StaffId
    {
	    get => ViewModel.StaffId;
	    set => ViewModel.StaffId = value;
    }
    public DateTime StartOn
    {
	    get => ViewModel.StartOn;
	    set => ViewModel.StartOn = value;
    }
    public DateTime EndsOn
    {
	    get => ViewModel.EndsOn;
	    set => ViewModel.EndsOn = value;
    }
    /// <summary>
    /// Write-only; callers can set the flag but cannot read it back through the view.
    /// </summary>
    public bool ForDisciplines { set => ViewModel.ForDisciplines = value; }
    public async void Refresh()
    {
	    // Null-conditional, so unlike the property accessors above this call does nothing if no
	    // view model is bound.
	    ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
	    get => ViewModel;
	    set => ViewModel = (TeachingViewModel)value;
    }

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
	    nameof(ViewModel), typeof(TeachingViewModel), typeof(TeachingView), new PropertyMetadata(default(TeachingViewModel)));

    public TeachingViewModel ViewModel
    {
	    get => (TeachingViewModel)GetValue(ViewModelProperty);
	    set => SetValue(ViewModelProperty, value);
    }
}
