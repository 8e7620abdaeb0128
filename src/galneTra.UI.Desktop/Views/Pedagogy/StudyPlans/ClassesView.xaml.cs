/*
 * Lists the classes of the current group, discipline and campaign through ClassesViewModel, and
 * opens AddClass to add or edit one. The id properties pass straight through to the view model,
 * whose Items are bound to _three. After a form closes without being cancelled, Refresh asks the
 * view model to reload.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.App.Sdk.Enums;
using galneTra.App.Sdk.Studies;
using galneTra.Platform.ViewModels.Studies.Classes;
using galneTra.Platform.ViewModels.Studies.Classes.Forms;
using galneTra.UI.Desktop.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.ViewModels.Shared;
using galneTra.UI.Desktop.ViewModels;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.UI.Desktop.Models.Arguments;
using galneTra.UI.Desktop.ViewModels.Enums;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Pedagogy.StudyPlans;

public partial class ClassesView : UserControl, IViewFor<ClassesViewModel>, IRefresh
{
    public ClassesView()
    {
        InitializeComponent();
        this.TrackPageView();
        // The handler is attached before DataContext is assigned, so the new view model lands in
        // ViewModel. The id properties dereference ViewModel with ! and would throw while it is
        // null.
        DataContextChanged += (_, _) => ViewModel = DataContext as ClassesViewModel;
        DataContext = new ClassesViewModel();
        this.OneWayBind(ViewModel, e => e.Items, v => v._three.ItemsSource);
    }

    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(ClassesViewModel), typeof(ClassesView));

    private async void Add_Class_OnClick(object sender, RoutedEventArgs a)
    {
        await App.ShowForm(new AddClass(GroupId, DisciplineId, null, CampaignId), async args =>
        {
            if (args.IsCancelled)
            {
                return;
            }

            Refresh();
        });
    }

    public Id GroupId
    {
        get => ViewModel!.GroupId;
        set
        {
            // Writes only on a change, so assigning the same id again never reaches the view
            // model's setter.
            if (ViewModel!.GroupId != value)
            {
                ViewModel.GroupId = value;
            }
        }
    }

    public Id CampaignId
    {
        get => ViewModel!.CampaignId;
        set
        {
            if (ViewModel!.CampaignId != value)
            {
                ViewModel.CampaignId = value;
            }
        }
    }

    public Id DisciplineId
    {
        get => ViewModel!.DisciplineId;
        set
        {
            if (ViewModel!.DisciplineId != value)
            {
                ViewModel.DisciplineId = value;
            }
        }
    }

    private async void Class_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only a left double-click counts; a single click or another button falls through
        // untouched.
        if (e.ChangedButton != MouseButton.Left ||
            e.ClickCount != 2)
        {
            return;
        }

        if (sender is not FrameworkElement { DataContext: ClassModel model })
        {
            return;
        }

        // Marked handled so the double-click does not also reach parent elements.
        e.Handled = true;
        // Differs from the add button only in passing the class's ActivityId instead of null.
        await App.ShowForm(new AddClass(model.GroupId, model.DisciplineId, model.ActivityId, model.CampaignId), async args =>
        {
            if (args?.IsCancelled ?? false)
            {
                return;
            }

            Refresh();
        });
    }

    /// <summary>
    /// Does nothing when no view model is set.
    /// </summary>
    public async void Refresh() => ViewModel?.Refresh();

    #region ViewModel

    object IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a ClassesViewModel throws on the cast; null passes through.
        set => ViewModel = (ClassesViewModel)value;
    }

    public ClassesViewModel? ViewModel
    {
        get => (ClassesViewModel) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }

    #endregion
}
