/*
 * Binds a student's course list into the list box and a loading or empty state into the state
 * overlay. Setting Client builds a new view model and assigns it as DataContext, and the
 * DataContextChanged handler copies it into the ViewModel dependency property that the ReactiveUI
 * bindings follow. StudentId reads and writes straight through to the view model, so Client must
 * be set first.
 */
using System.Windows;
using System.Windows.Controls;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.UI.Desktop.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Students;

public partial class StudentDisciplines : IViewFor<StudentDisciplinesViewModel>
{
    public Id StudentId
    {
        get => ViewModel.StudentId;
        set => ViewModel.StudentId = value;
    }

    public StudentDisciplines()
    {
        InitializeComponent();

        this.TrackPageView();

        // The as cast turns any other DataContext into a null ViewModel instead of throwing.
        DataContextChanged += (_, _) => ViewModel = DataContext as StudentDisciplinesViewModel;

        this.OneWayBind(ViewModel, e => e.Items,  v => v._disciplines.ItemsSource);
        this.OneWayBind(ViewModel, e => e.UxState, v => v._state.UxState);
    }

    public DisciplineClient Client { set => DataContext = new StudentDisciplinesViewModel(value); }

    public void Refresh()
    {
        // Does nothing until Client has created a view model.
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        set => ViewModel = (StudentDisciplinesViewModel) value;
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(StudentDisciplinesViewModel), typeof(StudentDisciplines), new PropertyMetadata(default(StudentDisciplinesViewModel)));

    public StudentDisciplinesViewModel ViewModel
    {
        get => (StudentDisciplinesViewModel) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
