/*
 * Lists operations awaiting approval and lets staff open, approve or decline each one. Until a
 * view model exists, the view keeps the staff, title and date-range values in its own fields. On
 * the first visibility change it builds the view model from those fields, and DataContextChanged
 * then copies it into the ViewModel dependency property that the forwarding properties read. The
 * item handlers take the ActionModel from the clicked element's DataContext and pass the work to
 * OperationClient through MessagingHandler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard;
using System.Windows.Threading;
using galneTra.UI.Desktop.ViewModels;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.WPF;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.App.Sdk.Security;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Communication.Notifications;

namespace galneTra.UI.Desktop.Views.Accounts;

public partial class OperationView : IView<OperationView, OperationViewModel>
{
    private bool _isReady ;
    private string? _title;
    private Id? _staffId;
    /// <summary>
    /// The default range runs from seven days ago to the end of today.
    /// </summary>
    private DateTime _startOn = DateTime.Today.AddDays(-7);
    private DateTime _endsOn = DateTime.Today.EndOfDay();
    
    public OperationView()
    {
        InitializeComponent();
        
        Tracky.TrackPageView(this);

        DataContextChanged += (_, _) =>
        {
            ViewModel = DataContext as OperationViewModel;
        };
        
        // After _isReady is set, later visibility changes return at once. Until then every change
        // builds a new view model, so values set before the view is shown reach it through the
        // constructor.
        IsVisibleChanged += async (_, _) =>
        {
            if(_isReady) return;
            if(IsVisible)
            {
                _isReady = true;
            }
            var viewModel = new OperationViewModel(_staffId, _startOn, _endsOn);
            if (_title is not null)
                viewModel.Title = _title;
            DataContext = viewModel;
        };
    }

    public OperationViewModel? ViewModel
    {
        get => (OperationViewModel?)GetValue(IView<OperationView, OperationViewModel>.ViewModelProperty);
        set => SetValue(IView<OperationView, OperationViewModel>.ViewModelProperty, value);
    }
    
    /// <summary>
    /// Before a view model exists, the setter only stores the value in the field and the getter
    /// returns it. After that, reads prefer the view model's value.
    /// </summary>
    public string? Title
    {
        get => ViewModel?.Title ?? _title;
        set
        {
            _title = value;
            if (ViewModel != null)
                ViewModel.Title = value;
        }
    }
    
    public Id? StaffId
    {
        get => ViewModel?.StaffId ?? _staffId;
        set
        {
            _staffId = value;
            if (ViewModel != null)
                ViewModel.StaffId = value;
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
    
    /// <summary>
    /// Runs on any mouse press over the item's border. Operations with an empty EntityId have no
    /// record to open, and no form is shown when Read returns null.
    /// </summary>
    private void Item_OnDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var item = (sender as FrameworkElement)!.DataContext as ActionModel;
        if(item == null || item.Operation.EntityId.IsEmpty)
            return;
        
        var view = item.Operation.Entity.Read(item.Operation.EntityId);
        if(view != null)
            App.ShowForm(view);
    }

    private async void OnApprove_OnClick(object sender, RoutedEventArgs e)
    {
        var item = (sender as FrameworkElement)!.DataContext as ActionModel;
        if(item?.Operation == null) return;
        // The message arguments start with a colon, a line break and the name in guillemets. For
        // example, the name Fees gives ":" newline "«Fees»", which is followed by another line
        // break and the description.
        await MessagingHandler.Confirm(App.Get<OperationClient>().Approve(item.Operation.Id),
            Lang.Confirmation,
            string.Format(Lang.Are_you_sure_you_want_to_approve__0___1__2_, $":{Environment.NewLine}«{item.Operation.Name}»", Environment.NewLine, item.Operation.Description));
    }

    private async void OnDecline_OnClick(object sender, RoutedEventArgs e)
    {
        var item = (sender as FrameworkElement)!.DataContext as ActionModel;
        if(item?.Operation == null) return;
        await MessagingHandler.AskInput(App.Get<OperationClient>().Decline(item.Operation.Id),
            Lang.Decline_reason,
            Lang.Please_enter_the_reason_for_declining_this_operation);
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }
}
