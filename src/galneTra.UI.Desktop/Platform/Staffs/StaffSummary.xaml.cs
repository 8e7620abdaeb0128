/*
 * WPF code-behind for a staff summary view that builds its own view model from paycheck, salary
 * and assiduity clients. The staff id and date range are exposed as pass-through properties that
 * read and write the view model. The view raises DateSelectionChanged once the view model's
 * UxState settles on any state other than ViewingForm. The ViewModel dependency property is the
 * shared state that every member reads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Evaluations;
using galneTra.App.Sdk.Hr;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
namespace galneTra.UI.Desktop.Platform.Staffs;

/// <summary>
/// Interaction logic for StaffSummary
/// </summary>
[SuppressMessage("ReSharper", "UnusedMember.Global")]
[SuppressMessage("ReSharper", "UnusedParameter.Local")]
[SuppressMessage("ReSharper", "ConditionIsAlwaysTrueOrFalseAccordingToNullableAPIContract")]
public partial class StaffSummary : IViewFor<StaffSummaryViewModel>, IRefresh
{
    public StaffSummary()
    {
        InitializeComponent();
        this.TrackPageView<StaffSummary>();

        // This handler is attached before DataContext is assigned at the end of the constructor,
        // so that assignment also fills ViewModel.
        DataContextChanged += (_, _) => ViewModel = DataContext as StaffSummaryViewModel;

        // Skip(1) drops the value WhenAnyValue emits on subscription. Throttle then waits for one
        // quiet second, so a burst of state changes produces one check on the main thread.
        this
            .WhenAnyValue(e => e.ViewModel.UxState)
            .Skip(1)
            .Throttle(TimeSpan.FromSeconds(1), RxSchedulers.MainThreadScheduler)
            .Subscribe(
                _ =>
                {
                    if (ViewModel.UxState != UxState.ViewingForm)
                    {
                        // Carries the staff id current at the moment the throttled check runs.
                        DateSelectionChanged?.Invoke(this, new(StaffId));

                        return;
                    }
                }
            );

        DataContext = new StaffSummaryViewModel(
            App.Get<PaycheckClient>(),
            App.Get<SalaryClient>(),
            App.Get<AssiduityClient>()
        );
    }
    /// <summary>
    /// Raised only from the UxState subscription in the constructor.
    /// </summary>
    public event EventHandler<EventArgs<Id>>? DateSelectionChanged;

    /// <inheritdoc cref="IHasIdentity{T}.Id"/>
    public Id StaffId
    {
        get => ViewModel.StaffId;
        set => ViewModel.StaffId = value;
    }

    /// <inheritdoc cref="IHierarchical{T}.StartOn"/>
    public DateTime StartOn
    {
        get => ViewModel.StartOn;
        set => ViewModel.StartOn = value;
    }

    /// <inheritdoc cref="IHierarchical{T}.EndsOn"/>
    public DateTime EndsOn
    {
        get => ViewModel.EndsOn;
        set => ViewModel.EndsOn = value;
    }

    /// <inheritdoc cref="IRefresh.Refresh"/>
    public void Refresh() { ViewModel?.Refresh(); }
    /// <summary>
    /// The non-generic interface setter casts, so a non-null object of another type throws
    /// InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel { get => ViewModel; set => ViewModel = (StaffSummaryViewModel)value; }

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(StaffSummaryViewModel), typeof(StaffSummary), new PropertyMetadata(null)
    );

    public new StaffSummaryViewModel ViewModel { get => (StaffSummaryViewModel)GetValue(ViewModelProperty); set => SetValue(ViewModelProperty, value); }
}
