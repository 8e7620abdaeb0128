/*
 * Lists activities through an ActivitiesViewModel and lets the user add, edit or delete them from
 * the screen's action button and context menus. The view model comes from the DataContext, which
 * either the caller supplies or the Client setter creates. Context-menu handlers find the clicked
 * item through the menu's PlacementTarget and read its DataContext. Each change goes through
 * ActivityClient or the AddActivity form, and then Refresh asks the view model to reload.
 */
#region

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Campus.Rooms;
using galneTra.Platform.ViewModels.Studies.Activities;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;

#endregion

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

public partial class ActivitiesView : UserControl, IViewFor<ActivitiesViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(ActivitiesViewModel), typeof(ActivitiesView));

    public ActivitiesView()
    {
        InitializeComponent();
        
        Tracky.TrackPageView(this);

        // ViewModel follows every DataContext change, so a context that is not an
        // ActivitiesViewModel leaves ViewModel null.
        DataContextChanged += (sender, args) =>
        {
            ViewModel = DataContext as ActivitiesViewModel;
        };
            
        this.WhenAnyValue(e => e.ViewModel.UxState)
            .Subscribe(_ =>
            {
                _three.ItemsSource = ViewModel.Items;
            });
        
        // The action button opens AddActivity with no id, which puts it in create mode, and the
        // callback reloads the list.
        _state.OnActionClick += async () =>
        {
            await App.ShowForm(new AddActivity(), _ =>
            {
                Refresh();
            });
        };
    }

    public ActivitiesViewModel? ViewModel
    {
        get => (ActivitiesViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (ActivitiesViewModel?)value;
    }

    private async void DeleteRoom_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // This only acts when the right-clicked element's DataContext is a RoomModel, and then it
        // deletes by that model's ActivityId and Id.
        if (((sender as MenuItem).Parent as ContextMenu)?.PlacementTarget is FrameworkElement
            {
                DataContext: RoomModel context
            } f)
        {
            
            await App.Get<ActivityClient>().Delete(context.ActivityId, context.Id);
            Refresh();
        }
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        // If any link in this chain is missing, or the DataContext is not an ActivityModel, the
        // result is null and the handler returns.
        var context = (((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as FrameworkElement)
            ?.DataContext as ActivityModel;
        if (context == null) return;

        await App.ShowForm(new AddActivity(context.Id), _ => { Refresh(); });
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var context = (((sender as MenuItem)?.Parent as ContextMenu)?.PlacementTarget as FrameworkElement)
            ?.DataContext as ActivityModel;
        if (context == null) return;
        await App.Get<ActivityClient>().DeleteByIdAsync(context.Id);
        Refresh();
    }

    private void ActivityContext_OnOpened(object? sender, RoutedEventArgs e)
    {
    }

    private async void _ADD_ACTIVITY_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddActivity(), _ =>
        {
            Refresh();
        });
    }

    /// <summary>
    /// Setting a client replaces the DataContext with a fresh view model, and DataContextChanged
    /// then passes it to ViewModel.
    /// </summary>
    public ActivityClient Client
    {
        set
        {
            DataContext = new ActivitiesViewModel(value);
        }
    }
    
    
    public async void Refresh()
    {
        // Refresh does nothing until a view model has been set.
        ViewModel?.Refresh();
    }
}
