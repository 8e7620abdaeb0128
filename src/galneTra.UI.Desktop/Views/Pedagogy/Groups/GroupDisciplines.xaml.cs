/*
 * Code-behind for a list of one group's disciplines. It binds the view model's items and UI state
 * into the list and the state control, and opens add and edit forms that reload the list unless
 * cancelled. It also deletes a course through a confirmation prompt and re-raises list selection
 * as its own event. The view model always comes from DataContext, so setting Client or DataContext
 * must happen before GroupId or any form is used.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Studies.Courses;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions.Middlewares;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Views.Pedagogy.Disciplines;
using MaterialDesignThemes.Wpf;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.Groups;

public partial class GroupDisciplines : IViewFor<GroupDisciplinesViewModel>, IRefresh
{
    
    

    public GroupDisciplinesViewModel ViewModel
    {
        get => (GroupDisciplinesViewModel)GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
        nameof(ViewModel), typeof(GroupDisciplinesViewModel), typeof(GroupDisciplines));
    /// <summary>
    /// Reads through ViewModel directly, so this throws while no view model is set.
    /// </summary>
    public Id GroupId
    {
        get=>ViewModel.GroupId;
        set=>ViewModel.GroupId = value;
    }

    public event EventHandler? SelectionChanged;

    

    public GroupDisciplines()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);
        // A DataContext of any other type leaves ViewModel null.
        DataContextChanged += (_, _) =>
        {
            ViewModel =  DataContext as GroupDisciplinesViewModel;
        };
        
        this.OneWayBind(ViewModel, e => 
                e.Items, v => v._disciplines.ItemsSource);
       
       
        this.OneWayBind(ViewModel, e => 
            e.UxState, v => v._state.UxState);

        // The state control's action button opens the same add form as the add-discipline button.
        _state.OnActionClick += async () =>
        {
            await App.ShowForm(new AddDiscipline(GroupId), args => 
            {
                // A cancelled form leaves the list unchanged; any other result reloads it.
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
        var clickObj = sender as ListBox;
        // Clicks with nothing selected are ignored; otherwise a double-click only reloads the
        // list.
        if(clickObj?.SelectedValue == null) return;
       
        Refresh();
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var clickObj = sender as ListBox;
        if(clickObj?.SelectedValue == null) return;
        // Subscribers receive the selected value's string as the sender, not the ListBox.
        SelectionChanged?.Invoke(clickObj.SelectedValue.ToString(), e);
    }

    private void Discipline_OnContext(object sender, RoutedEventArgs a)
    {
        
        Tracky.TrackClick(this);
        
        // The shared menu is anchored to the clicked button, which later lets Edit and Delete read
        // the course from that button's DataContext.
        if (FindResource("AddContext") is not ContextMenu cm) return;
        cm.PlacementTarget = sender as Button;
        cm.IsOpen = true;
    }

    private async void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        
        var menu = (ContextMenu)((MenuItem)sender).Parent;
        // Anything other than a CourseModel behind the anchored element ends the handler silently.
        if (((FrameworkElement)menu!.PlacementTarget).DataContext is not CourseModel course) return;
        await MessagingHandler.ShowConfirmation(App.Get<CourseClient>().Delete(GroupId, course.DisciplineId), null);
        // The list reloads once the confirmation call completes, whatever its outcome.
        Refresh();
    }


    private async void Edit_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);
        var menu = (ContextMenu)((MenuItem)sender).Parent;
        if (((FrameworkElement)menu!.PlacementTarget).DataContext is not CourseModel course) return;
        // Passing the DisciplineId opens the form on the existing entry rather than a blank one.
        await App.ShowForm(new AddDiscipline(GroupId, course.DisciplineId), args => 
        {
            if (args.IsCancelled) return;
            Refresh();
        });
    }

    
    public CourseClient Client
    {
        // The new view model becomes DataContext, and the DataContextChanged handler then copies
        // it into ViewModel.
        set => DataContext = new GroupDisciplinesViewModel(value);
    }
    public async void Refresh()
    {
        ViewModel?.Refresh();

    }
    /// <summary>
    /// Setting a value that is not a GroupDisciplinesViewModel throws an InvalidCastException.
    /// </summary>
    object? IViewFor.ViewModel { get=> ViewModel; set=> ViewModel =(GroupDisciplinesViewModel)value; }
}
