/*
 * Shows the classes of a ClassesViewModel in the _three list. The GroupId, CampaignId and
 * DisciplineId properties read and write straight through to the view model. The add button and a
 * double-click on a class both open AddClass and refresh the list unless the dialog was cancelled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.UI.Desktop.Shared;
using galneTra.UI.Desktop.Shared.Components.Controls.Base;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using ReactiveUI;

namespace galneTra.UI.Desktop.Academics.StudyPlans;

public partial class ClassesView : IViewFor<UI.Desktop.Shared.ViewModels.ClassesViewModel>, IRefresh
{
    public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(nameof(ViewModel),
        typeof(UI.Desktop.Shared.ViewModels.ClassesViewModel),
        typeof(ClassesView), new PropertyMetadata(null));

    public ClassesView()
    {
        InitializeComponent();
        WpfLogger.TrackPageView(this);
        // The handler is attached before DataContext is assigned, so the first assignment also
        // sets ViewModel.
        DataContextChanged += (_, _) => ViewModel = DataContext as UI.Desktop.Shared.ViewModels.ClassesViewModel;
        DataContext = new UI.Desktop.Shared.ViewModels.ClassesViewModel();
        this.OneWayBind(ViewModel, e => e.Items, v => v._three.ItemsSource);
    }

    private async void Add_Class_OnClick(object sender, RoutedEventArgs a)
    {
        // Passing null for the activity leaves the activity picker free. A non-empty DisciplineId
        // locks the discipline picker.
        await App.ShowForm(new AddClass(GroupId, DisciplineId, null, CampaignId), async args =>
        {
            if (args.IsCancelled)
                return;

            Refresh();
        }, true);
    }

    public Id GroupId
    {
        // These getters read ViewModel without a null check. The setters write only when the value
        // differs, so setting an equal value leaves the view model untouched.
        get => ViewModel.GroupId;
        set
        {
            if (ViewModel.GroupId != value)
                ViewModel.GroupId = value;
        }
    }

    public Id CampaignId
    {
        get => ViewModel.CampaignId;
        set
        {
            if (ViewModel.CampaignId != value)
                ViewModel.CampaignId = value;
        }
    }

    public Id DisciplineId
    {
        get => ViewModel.DisciplineId;
        set
        {
            if (ViewModel.DisciplineId != value)
                ViewModel.DisciplineId = value;
        }
    }

    private async void Class_OnMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only a left-button double-click on an element bound to a ClassModel opens the editor. It
        // is marked handled so that the click does not travel further up the tree.
        if (e.ChangedButton == MouseButton.Left && e.ClickCount == 2 &&
            sender is FrameworkElement { DataContext: ClassModel context })
        {
            e.Handled = true;
            await App.ShowForm(new AddClass(context.GroupId, context.DisciplineId, context.ActivityId,
                context.CampaignId), async args =>
            {
                // A null args counts as not cancelled, so the list refreshes.
                if (args?.IsCancelled ?? false)
                    return;

                Refresh();
            }, true);
        }
    }

    public async void Refresh()
    {
        // When there is no view model this does nothing.
        ViewModel?.Refresh();
    }

    object? IViewFor.ViewModel
    {
        get => ViewModel;
        // A value that is not a ClassesViewModel throws InvalidCastException, while null clears
        // the property.
        set => ViewModel = (UI.Desktop.Shared.ViewModels.ClassesViewModel) value!;
    }

    public UI.Desktop.Shared.ViewModels.ClassesViewModel? ViewModel
    {
        get => (UI.Desktop.Shared.ViewModels.ClassesViewModel) GetValue(ViewModelProperty);
        set => SetValue(ViewModelProperty, value);
    }
}
