/*
 * Shows a staff member's disciplines in a tree and raises DisciplineSelectionChanged with the
 * chosen ScheduleEvent. The view model comes from DataContext, and StaffId passes straight through
 * to it. A view model must therefore exist before StaffId is read or set, and LoadViewModel keeps
 * that order.
 */
using galneTra.App.Sdk;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.ViewModels;
using galneTra.UI.Desktop.Extensions;
using ReactiveUI;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using EventArgs = System.EventArgs;

namespace galneTra.UI.Desktop.Views.Pedagogy.Disciplines;

/// <summary>
/// Interaction logic for DisciplinesTree.xaml
/// </summary>
internal partial class DisciplinesTree : IViewFor<DisciplinesTreeViewModel>
{
    public DisciplinesTree()
    {
        InitializeComponent();
        Tracky.TrackPageView(this);

        DataContextChanged += (_, _) =>
        {
            // The as cast leaves ViewModel null when DataContext is anything other than a
            // DisciplinesTreeViewModel.
            ViewModel = DataContext as DisciplinesTreeViewModel;
            this.WhenAnyValue(e => e.StaffId)
            .Throttle(TimeSpan.FromSeconds(1), RxApp.MainThreadScheduler)
            .Subscribe(_ => { OpenFirstItem(); });
        };
    }
    public static readonly DependencyProperty ViewModelProperty =
        DependencyProperty.Register(nameof(ViewModel), typeof(DisciplinesTreeViewModel), typeof(DisciplinesTree), new PropertyMetadata(null));

    /// <summary>
    /// Backed by ViewModelProperty so the view model can be bound in XAML; the non-generic
    /// IViewFor.ViewModel below casts to this type.
    /// </summary>
    public DisciplinesTreeViewModel? ViewModel
    {
        get
        {
            return (DisciplinesTreeViewModel?)GetValue(ViewModelProperty);
        }
        set
        {
            SetValue(ViewModelProperty, value);
        }
    }

    object? IViewFor.ViewModel
    {
        get
        {
            return ViewModel;
        }
        set
        {
            ViewModel = (DisciplinesTreeViewModel?)value;
        }
    }

    public event EventHandler<EventArgs<ScheduleEvent>>? DisciplineSelectionChanged;

    public Id StaffId
    {
        get
        {
            return ViewModel.StaffId;
        }
        set
        {
            // Writes only when the id differs, so assigning the same id again does not touch the
            // view model.
            if (ViewModel.StaffId != value)
            {
                ViewModel.StaffId = value;
            }
        }
    }

    private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
    {
        // Nodes whose item is not a ScheduleEvent are ignored and raise nothing.
        if (_main_three.SelectedItem is ScheduleEvent item)
        {
            DisciplineSelectionChanged?.Invoke(this, new EventArgs<ScheduleEvent>(item));
        }
    }

    private void OpenFirstItem()
    {
        // Expands the first node whose item is a ScheduleEvent and reports that item without
        // changing the tree's own selection; with no such node nothing happens.
        var treeItem = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault(i => i.DataContext is ScheduleEvent);
        if (treeItem != null)
        {
            treeItem.IsExpanded = true;
            DisciplineSelectionChanged?.Invoke(this, new EventArgs<ScheduleEvent>((ScheduleEvent)treeItem.DataContext));
        }
    }
    internal void LoadViewModel()
    {
        // DataContext is set first so the DataContextChanged handler assigns ViewModel before the
        // StaffId setter dereferences it.
        DataContext = new DisciplinesTreeViewModel();
        StaffId = App.Settings.Account.StaffId;
    }

    public async void Refresh()
    {
        ViewModel?.Refresh();
    }
}
