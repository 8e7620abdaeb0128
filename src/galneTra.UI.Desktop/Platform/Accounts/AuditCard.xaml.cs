/*
 * Code-behind for a card holding a staff member and a date range, kept in local fields until its
 * view model exists and forwarded to it afterwards. On the first visibility change the card builds
 * the view model, and any later change to the three values raises a throttled DateSelectionChanged
 * event. Refresh is passed on to the view model.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Platform.Accounts;

/// <summary>
/// Interaction logic for AuditCard.xaml
/// </summary>
public partial class AuditCard : IViewFor<AuditCardViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(AuditCardViewModel), typeof(AuditCard),
            new PropertyMetadata(null));

    /// <summary>
    /// Once true, the handler returns at once, so the view model and its subscription are not built
    /// again.
    /// </summary>
    private bool _isReady;

    public AuditCard()
    {
        InitializeComponent();

        galneTra.Academics.WPF.Shared.Logging.WpfLogger.TrackPageView(this); DataContextChanged += (_, _) => ViewModel = DataContext as AuditCardViewModel;
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady) return;

            if (IsVisible)
                _isReady = true;

            // Seeds the view model from values set before it existed. The DataContextChanged
            // handler copies it into ViewModel, so this must run before the subscription below
            // reads ViewModel.
            DataContext = new AuditCardViewModel
            {
                Staff = _staff, StartOn = _startOn, EndsOn = _endsOn
            };

            // WhenAnyValue also emits the current values on subscribe, so one event fires 500 ms
            // after setup. Edits less than 500 ms apart produce a single event on the main thread.
            this.WhenAnyValue(e => e.ViewModel.Staff,
                    e => e.ViewModel.StartOn,
                    e => e.ViewModel.EndsOn)
                .Throttle(System.TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
                .Subscribe(_ =>
                {
                    DateSelectionChanged?.Invoke(this, new EventArgs<StaffModel>(Staff));
                });
        };
    }

    /// <summary>
    /// The getter reads the view model while one exists and the field before that. The setter
    /// always stores the field, so the value survives until the view model is built.
    /// </summary>
    public StaffModel Staff
    {
        get => (ViewModel?.Staff ?? _staff);
        set
        {
            _staff = value;

            if (ViewModel is not null)
                ViewModel.Staff = value;
        }
    }

    private StaffModel _staff;

    public DateTime StartOn
    {
        get => (ViewModel?.StartOn ?? _startOn);
        set
        {
            _startOn = value;

            if (ViewModel is not null)
                ViewModel.StartOn = value;
        }
    }

    /// <summary>
    /// By default the range runs from midnight yesterday to the moment the card is constructed.
    /// </summary>
    private DateTime _startOn = DateTime.Today.AddDays(-1); 

    public DateTime EndsOn
    {
        get => (ViewModel?.EndsOn ?? _endsOn);
        set
        {
            _endsOn = value;

            if (ViewModel is not null)
                ViewModel.EndsOn = value;
        }
    }

    private DateTime _endsOn = DateTime.Now; public event System.EventHandler<EventArgs<StaffModel>> DateSelectionChanged;

    public void Refresh()
    {

        ViewModel?.Refresh();
    }

    object IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AuditCardViewModel)value;
    }

    public AuditCardViewModel ViewModel
    {
        get => (AuditCardViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
