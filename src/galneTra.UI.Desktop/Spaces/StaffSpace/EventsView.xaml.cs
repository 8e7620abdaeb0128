/*
 * Wraps a tree of a staff member's schedule events, nested as tracks, then groups, then schedules.
 * Tree selections are re-raised as SessionSelectionChanged, with the selected item as sender. The
 * public properties forward to an EventsViewModel created in the constructor. Once that model
 * reports it has loaded, the first schedule of the first group is announced, so the host page
 * shows something without a click.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Branches.Tracks;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using JetBrains.Annotations;
using ReactiveUI;


namespace galneTra.UI.Desktop.Spaces.StaffSpace;

/// <summary>
/// Interaction logic for EventsView.xaml
/// </summary>
[UsedImplicitly]
// ReSharper disable once RedundantExtendsListEntry
internal partial class EventsView : IViewFor<EventsViewModel>, IRefresh
{
    public EventsView()
    {
        this.InitializeComponent();
        this.TrackPageView();
        
        // This handler is attached before DataContext is set so that it picks up the model created
        // below. Without it, ViewModel would stay null and every property forwarder would throw.
        // Each new model gets its own OnLoaded subscription.
        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as EventsViewModel;
            if (ViewModel != null)
                ViewModel.OnLoaded += (_, _) => OpenFirstItem();
        };
        
        this.DataContext = new EventsViewModel();
    }
    
    public event EventHandler SessionSelectionChanged;
    
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set
        {
            // A value is written only when it differs, so re-applying the same staff member leaves
            // the view model untouched.
            if (ViewModel.StaffId != value)
                ViewModel.StaffId = value;
        }
    }

    public DateTime StartOn
    {
        get => ViewModel.StartOn.LocalDateTime;
        set
        {
            if(ViewModel.StartOn != value)
                ViewModel.StartOn = value;
        }
    }

    public DateTime EndsOn
    {
        get => ViewModel.EndsOn.LocalDateTime;
        set
        {
            if(ViewModel.EndsOn != value)
                ViewModel.EndsOn = value;
        }
    }

    public bool ShowExamsOnly
    {
        get => ViewModel.ShowExamsOnly;
        set
        {
            if (ViewModel.ShowExamsOnly != value)
                ViewModel.ShowExamsOnly = value;
        }
    }
    
    private void _events_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
    {
        // The sender is the tree item, not this control, and host pages ignore any sender that is
        // not a ScheduleEvent.
        SessionSelectionChanged?.Invoke(_main_three.SelectedItem, EventArgs.Empty);
    }

    private void OpenFirstItem()
    {
        if(_main_three.Items.Count <= 0) return;
        
        // Nothing is announced if any link in this chain is null: the first item is not a
        // TrackGroupsModel, it has no groups, or its first group has no schedules.
        var a = (_main_three.Items[0] as TrackGroupsModel)?.Groups.FirstOrDefault()?.Schedules.FirstOrDefault();
        if(a != null)
            SessionSelectionChanged?.Invoke(a, EventArgs.Empty);
    }

    public async void Refresh()
    {
        // The null check makes this a no-op while no view model is set.
        ViewModel?.Refresh();
    }

    #region IViewFor

    object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (EventsViewModel)value; }
    
    public EventsViewModel ViewModel
    {
        get => (EventsViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(EventsViewModel), typeof(EventsView));

    #endregion
}
