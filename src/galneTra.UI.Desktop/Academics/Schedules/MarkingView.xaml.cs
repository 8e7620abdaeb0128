/*
 * Hosts a marking list whose view model is created on the first visibility change and seeded with
 * an event id that may have been set earlier. Assigning DataContext flows into the ViewModel
 * dependency property, and both refresh entry points hand off to that view model.
 */
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Academics.Schedules;

public partial class MarkingView : UserControl, IViewFor<MarkingViewModel>, IActivatableView, IRefresh
{
    private bool _isReady;
    private Id _eventId;

    public MarkingView()
    {
        InitializeComponent();

        WpfLogger.TrackPageView(this);

        // A DataContext that is not a MarkingViewModel leaves ViewModel null.
        DataContextChanged += (_, _) => { ViewModel = DataContext as MarkingViewModel; };

        IsVisibleChanged += (_, _) => {
            if(_isReady) return;
            if (IsVisible) _isReady = true;
            
            // Setting DataContext runs the handler above, so ViewModel is filled before the
            // bindings below use it.
            DataContext = new MarkingViewModel {
                EventId = _eventId,
            };
            
            this.OneWayBind(ViewModel, e => e.Items, v => v._note_list.ItemsSource);
            this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
        };
    }

    public Id EventId { set
        {
            if (ViewModel != null)
                ViewModel.EventId = value;

            // The id is kept so a view model created later in the visibility handler still gets
            // it.
            _eventId = value;
        }
    }

    public void Refresh()
        => ViewModel?.Refresh();

    /// <summary>
    /// This signature lets it be wired as a mouse handler; with no view model it does nothing.
    /// </summary>
    public void Refresh(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        => ViewModel?.Refresh();

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // A null value passes the cast; any other non-MarkingViewModel value throws.
        set => ViewModel = (MarkingViewModel) value;
    }

    public MarkingViewModel ViewModel
    {
        get => (MarkingViewModel) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(MarkingViewModel), typeof(MarkingView), new PropertyMetadata(default));
}
