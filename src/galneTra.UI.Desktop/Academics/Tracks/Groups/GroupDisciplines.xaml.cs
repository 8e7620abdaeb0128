/*
 * Shows a group's disciplines in a list whose items and state come from a
 * GroupDisciplinesViewModel, created when Client is set and read back from DataContext. Both add
 * buttons and the state control's left-click action open a form for the group and refresh the list
 * unless the form is cancelled. Each row has a context menu whose placement target carries the
 * row's CourseModel, which Edit and Delete read back. A selection raises SelectionChanged with the
 * selected value as a string.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;
using AddCourse = galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines.AddCourse;
using AddDiscipline = galneTra.UI.Desktop.Academics.Tracks.Groups.Disciplines.AddDiscipline;
using ColorZone = MaterialDesignThemes.Wpf.ColorZone;

namespace galneTra.UI.Desktop.Academics.Tracks.Groups;

public partial class GroupDisciplines : UserControl, IViewFor<GroupDisciplinesViewModel>, IRefresh
{
    public Id GroupId
    {
        get => ViewModel.GroupId;
        set => ViewModel.GroupId = value;
    }
    
    public event EventHandler SelectionChanged;

    public GroupDisciplines()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        DataContextChanged += (_,_) => ViewModel = DataContext as GroupDisciplinesViewModel;

        // OneWayBind runs while ViewModel may still be null, because ReactiveUI bindings follow
        // later assignments to the ViewModel property.
        this.OneWayBind(ViewModel,
            e => e.Items,
            v => v._disciplines.ItemsSource);

        this.OneWayBind(ViewModel,
            e => e.UxState,
            v => v._state.UxState);

        // The state control's left click opens the same add-discipline form as the toolbar button.
        _state.OnLeftClick += async () =>
        {
            await App.ShowForm(new AddDiscipline(GroupId), args =>
            {
                if (args.IsCancelled) return;

                Refresh();
            });
        };
    }

    private async void AddDiscipline_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddDiscipline(GroupId), args =>
        {
            if (args.IsCancelled) return;

            Refresh();
        });
    }
    
    private async void AddCourse_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddCourse(GroupId), args =>
        {
            if (args.IsCancelled) return;

            Refresh();
        });
    }

    private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var listBox = sender as ListBox;

        // A double click refreshes only when an item is selected, so a double click on empty space
        // does nothing.
        if (listBox?.SelectedValue == null)
            return;

        Refresh();
    }
    
    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var listBox = sender as ListBox;

        if (listBox?.SelectedValue == null)
            return;

        var selection = listBox.SelectedValue.ToString();
        
        // The selected value's string form is passed as the sender, not the list box, so
        // subscribers get the selection directly.
        SelectionChanged?.Invoke(selection, e);
    }

    private void Discipline_OnContext(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        // Setting PlacementTarget to the clicked button lets Edit_OnClick and Delete_OnClick find
        // the row later through the menu's PlacementTarget.
        var contextMenu = FindResource("AddContext") as ContextMenu;

        if (contextMenu == null)
            return;

        contextMenu.PlacementTarget = sender as Button;
        contextMenu.IsOpen = true;
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);
        
        // The row is found by walking from the menu item up to its context menu and then to the
        // menu's placement target.
        var element = (ColorZone) ((ContextMenu) ((MenuItem) sender).Parent).PlacementTarget;

        // Anything whose DataContext is not a CourseModel ends the handler without deleting.
        if (element.DataContext is not CourseModel form) return;

        // The delete is keyed by the group and the row's discipline id, and ShowResult shows the
        // outcome before the list reloads.
        await App
            .Get<CourseClient>()
            .Delete(GroupId, form.DisciplineId)
            .ShowResult();

        Refresh();
    }

    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        var element = (FrameworkElement) ((ContextMenu) ((MenuItem) sender).Parent).PlacementTarget;

        if (element.DataContext is not CourseModel form) return;

        // The discipline id is passed to the same form used for adding, and a confirmed form
        // refreshes the list.
        await App.ShowForm(new AddDiscipline(GroupId, form.DisciplineId),
            args =>
            {
                if (args.IsCancelled) return;

                Refresh();
            });
    }

    public CourseClient Client
    {
        // Setting Client replaces the view model, and the constructor's DataContext handler then
        // rebinds the list and state.
        set => DataContext = new GroupDisciplinesViewModel(value);
    }

    public async void Refresh()
    {
        ViewModel?.Refresh();
    }

    #region View Model

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (GroupDisciplinesViewModel?)value;
    }

    public GroupDisciplinesViewModel? ViewModel
    {
        get => (GroupDisciplinesViewModel?)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register("ViewModel", typeof(GroupDisciplinesViewModel), typeof(GroupDisciplines),
            new PropertyMetadata(null));

    #endregion
}
