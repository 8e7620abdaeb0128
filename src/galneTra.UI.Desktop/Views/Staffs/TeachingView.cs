/*
 * Lists what a staff member teaches through a TeachingViewModel created with a ScheduleClient. The
 * StaffId, StartOn, EndsOn and ForDisciplines properties are pass-throughs to that view model. A
 * double-click on the list reloads it by way of Refresh.
 */
using System.Windows;
using galneTra.UI.Desktop.ViewModels;

namespace galneTra.UI.Desktop.Views.Staffs;

public partial class TeachingView : System.Windows.Controls.UserControl, 
    ReactiveUI.IViewFor<TeachingViewModel>,
    Platform.Standard.Models.Definition.Shared.IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(TeachingViewModel), typeof(TeachingView), new PropertyMetadata(null));

    public TeachingView()
    {
        this.InitializeComponent();
        Platform.WPF.Shared.Telemetry.Tracky.TrackPageView(this);

        // The handler is attached before the DataContext is assigned, so that assignment also sets
        // ViewModel; in the other order ViewModel would stay null.
        this.DataContextChanged += (_, _) => this.ViewModel = this.DataContext as TeachingViewModel;
        this.DataContext = new TeachingViewModel(App.Get<galneTra.App.Sdk.Scheduling.ScheduleClient>());
    }


    /// <summary>
    /// These pass-throughs dereference ViewModel directly, so they need a TeachingViewModel to be
    /// the DataContext.
    /// </summary>
    public Platform.Standard.Models.Indentifier.Id StaffId
    {
        get => this.ViewModel.StaffId;
        set => this.ViewModel.StaffId = value;
    }

    public System.DateTime StartOn
    {
        get => this.ViewModel.StartOn;
        set => this.ViewModel.StartOn = value;
    }

    public System.DateTime EndsOn
    {
        get => this.ViewModel.EndsOn;
        set => this.ViewModel.EndsOn = value;
    }


    /// <summary>
    /// ForDisciplines is write-only, so callers can set it but never read it back.
    /// </summary>
    public bool ForDisciplines
    {
        set => this.ViewModel.ForDisciplines = value;
    }

    private async void Disciplines_OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        this.Refresh();
    }

    public async void Refresh()
    {
        // The null-conditional makes a refresh do nothing while no view model is attached.
        this.ViewModel?.Refresh();
    }


    object ReactiveUI.IViewFor.ViewModel
    {
        get => this.ViewModel;
        // Any value that is not a TeachingViewModel makes this cast throw.
        set => this.ViewModel = (TeachingViewModel)value;
    }

    public TeachingViewModel ViewModel
    {
        get => (TeachingViewModel)this.GetValue(ViewModelProperty);
        set => this.SetValue(ViewModelProperty, value);
    }
}
