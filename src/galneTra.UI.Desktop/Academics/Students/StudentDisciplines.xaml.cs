/*
 * Shows a student's disciplines and a status indicator, both bound to a
 * StudentDisciplinesViewModel. Setting Client builds a new view model as the DataContext, the
 * DataContextChanged handler copies it into ViewModel, and the bindings then feed its Items and
 * UxState to the controls. StudentId and Refresh forward to that view model, so Client has to be
 * set before they have any effect.
 */
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.ViewModels.Studies.Courses;
using galneTra.Academics.WPF;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.UI.Desktop.Shared.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.Students;

/// <summary>
///     Interaction logic for StudentDisciplines.xaml
/// </summary>
public partial class StudentDisciplines : UserControl, IViewFor<StudentDisciplinesViewModel>
{
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(StudentDisciplinesViewModel), typeof(StudentDisciplines));

    public StudentDisciplines()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);

        // Keeps ViewModel in step with DataContext; a DataContext of any other type sets ViewModel
        // to null.
        DataContextChanged += (_, _) => ViewModel = DataContext as StudentDisciplinesViewModel;

        this.OneWayBind(ViewModel, e => e.Items, v => v._disciplines.ItemsSource);
        this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
    }
    
    public Id StudentId
    {
        get => ViewModel.StudentId;
        set
        {
            // A StudentId assigned before a view model exists is dropped, not kept for later.
            if (ViewModel is not null)
                ViewModel.StudentId = value;
        }
    }
    
    public DisciplineClient Client
    {
        // Each assignment replaces the view model, so a StudentId set earlier is lost.
        set => DataContext = new StudentDisciplinesViewModel(value);
    }

    public void Refresh()
    {
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (StudentDisciplinesViewModel?) value;
    }
    
    public StudentDisciplinesViewModel? ViewModel
    {
        get => (StudentDisciplinesViewModel?) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
