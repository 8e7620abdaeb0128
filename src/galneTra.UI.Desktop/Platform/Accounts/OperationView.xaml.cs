/*
 * Code-behind for a view of operations over a date range, optionally filtered by staff, whose rows
 * can be opened, approved or declined. Title, staff and dates set before a view model exists are
 * staged in fields. A visibility change builds an OperationViewModel from them and assigns it as
 * DataContext, which sets ViewModel. After that, the public properties read from and write through
 * to the view model.
 */
using System.Windows;
using System.Windows.Input;
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Communication.Notifications;
using galneTra.UI.Desktop.Shared.Extensions;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels;
using galneTra.Academics.Scheduling;

namespace galneTra.UI.Desktop.Platform.Accounts;

public partial class OperationView : IView<OperationView, OperationViewModel>
{
    /// <summary>
    /// Becomes true once the view has been visible; until then every visibility change builds a new
    /// view model.
    /// </summary>
    private bool _isReady;
    private DateTime _endsOn = DateTime.Today.EndOfDay();

    private Id? _staffId;

    private string? _title;

    /// <summary>
    /// Default start is midnight seven days before today, so together with _endsOn the initial
    /// range spans about a week.
    /// </summary>
    private DateTime _startOn = DateTime.Today.AddDays(-7);

    public OperationView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView<OperationView>(this);

        // Keeps ViewModel in step with DataContext, including the assignment made by the
        // visibility handler below.
        DataContextChanged += (_, _) => ViewModel = DataContext as OperationViewModel;
        IsVisibleChanged += (_, _) =>
        {
            if (_isReady)
                return;
            if (IsVisible)
                _isReady = true;


            var viewModel = new OperationViewModel(_staffId, _startOn, _endsOn);
            if (_title is not null)
                viewModel.Title = _title;
            DataContext = viewModel;
        };
    }

    private void Item_OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Ignores rows without an operation model, or whose operation has no linked entity id.
        if (sender is not FrameworkElement { DataContext: ActionModel model } ||
            model.Operation.EntityId.IsEmpty)
            return;

        // Loads the linked entity's form through its entity kind and opens it only when one is
        // returned.
        var view = model.Operation.Entity.Read(model.Operation.EntityId);
        if (view is not null)
            App.ShowForm(view);
    }

    private async void OnApprove_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement { DataContext: ActionModel model } ||
            model.Operation is null)
            return;

        // In the confirmation text, the name gets a colon and line break in front and is wrapped
        // in guillemets; the description then follows on its own line.
        await App.Get<OperationClient>()
                 .Approve(model.Operation.Id)
                 .Confirm(R.Confirmation,
                          string.Format(R.Are_you_sure_you_want_to_approve__0___1__2_,
                                        $":{Environment.NewLine}«{model.Operation.Name}»", Environment.NewLine,
                                        model.Operation.Description));
    }

    private async void OnDecline_OnClick(object sender, RoutedEventArgs e)
    {
        if (sender is not FrameworkElement { DataContext: ActionModel model } ||
            model.Operation is null)
            return;

        // Chains the decline call with an input prompt asking for the reason.
        await App.Get<OperationClient>()
                 .Decline(model.Operation.Id)
                 .AskInput(R.Decline_reason, R.Please_enter_the_reason_for_declining_this_operation);
    }

    #region Interface implementation

    public string Title
    {
        // Prefers the view model's value, falling back to the staged field before a view model
        // exists or when its title is null.
        get => ViewModel?.Title ?? _title;
        set
        {
            _title = value;
            if (ViewModel is not null)
                ViewModel.Title = value;
        }
    }

    public Id? StaffId
    {
        get => ViewModel?.StaffId ?? _staffId;
        set
        {
            _staffId = value;
            if (ViewModel is not null)
                ViewModel.StaffId = value;
        }
    }

    public DateTime StartOn
    {
        get => ViewModel?.StartOn ?? _startOn;
        set
        {
            _startOn = value;
            if (ViewModel is not null)
                ViewModel.StartOn = value;
        }
    }

    public DateTime EndsOn
    {
        get => ViewModel?.EndsOn ?? _endsOn;
        set
        {
            _endsOn = value;
            if (ViewModel is not null)
                ViewModel.EndsOn = value;
        }
    }

    public void Refresh() => ViewModel?.Refresh();

    public OperationViewModel? ViewModel
    {
        // Backed by the dependency property that the IView interface declares.
        get => (OperationViewModel?)GetValue(IView<OperationView, OperationViewModel>.ViewModelProperty);
        set => SetValue(IView<OperationView, OperationViewModel>.ViewModelProperty, value);
    }

    #endregion
}
