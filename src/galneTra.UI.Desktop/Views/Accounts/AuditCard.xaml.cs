/*
 * Keeps a staff member and a date range in backing fields until a view model exists, and copies
 * each later change into the view model; the getters read the view model first. The first time
 * visibility changes, it creates a view model seeded from those fields, which becomes ViewModel
 * through DataContextChanged. From then on, changes to Staff, StartOn or EndsOn are throttled and
 * raised as DateSelectionChanged carrying the current Staff.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Accounts;

[ExcludeFromCodeCoverage]
public partial class AuditCard :
    UserControl,
    IViewFor<AuditCardViewModel>,
    IRefresh
{
    private bool _isReady;

    private StaffModel? _staff;
    /// <summary>
    /// The default range runs from midnight yesterday to the moment the card is constructed.
    /// </summary>
    private DateTime _startOn = DateTime.Today.AddDays(-1);
    private DateTime _endsOn = DateTime.Now;

    public StaffModel? Staff
    {
        // Before the view model exists, this returns the value held in the field.
        get => ViewModel?.Staff ?? _staff;
        set
        {
            _staff = value;
            if (ViewModel != null)
                ViewModel.Staff = value;
        }
    }

    public DateTime StartOn
    {
        get => ViewModel?.StartOn ?? _startOn;
        set
        {
            _startOn = value;
            if (ViewModel != null)
                ViewModel.StartOn = value;
        }
    }

    public DateTime EndsOn
    {
        get => ViewModel?.EndsOn ?? _endsOn;
        set
        {
            _endsOn = value;
            if (ViewModel != null)
                ViewModel.EndsOn = value;
        }
    }

    public event EventHandler<EventArgs<StaffModel?>>? DateSelectionChanged;

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region IViewFor
    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (AuditCardViewModel?)value;
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(AuditCardViewModel), typeof(AuditCard), new PropertyMetadata(null));

    public AuditCardViewModel? ViewModel
    {
        get => (AuditCardViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
    #endregion
}

public partial class AuditCard
{
    public AuditCard()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        DataContextChanged += (_, _) => ViewModel = DataContext as AuditCardViewModel;
        IsVisibleChanged += (_, _) =>
        {
            // Once the card has been visible, later visibility changes create no new view model or
            // subscription.
            if (_isReady) return;
            if (IsVisible) _isReady = true;
            // Seeding from the fields keeps any values set before the card was shown.
            DataContext = new AuditCardViewModel { Staff = _staff, StartOn = _startOn, EndsOn = _endsOn };
            // WhenAnyValue also emits the starting combination, so the event fires once after
            // subscribing; the throttle merges changes made together, such as setting StartOn and
            // then EndsOn, into one event.
            Observable.Throttle(this.WhenAnyValue(
                    e => e.ViewModel.Staff,
                    e => e.ViewModel.StartOn,
                    e => e.ViewModel.EndsOn),
                TimeSpan.FromMilliseconds(500),
                RxApp.MainThreadScheduler)
                .Subscribe(_ => DateSelectionChanged?.Invoke(this, new(Staff)));
        };
    }
}
