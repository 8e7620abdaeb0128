/*
 * Fills a tree with a student's enrollment history and shows a loading, content or empty state
 * over it. Refresh does its work on the dispatcher thread because it sets control properties on
 * both sides of an await. When the tree loads, its first item opens.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using galneTra.App.Sdk.Admissions;
using galneTra.UI.Desktop.Extensions;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Admissions;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Components;

namespace galneTra.UI.Desktop.Views.Students;

public partial class StudentEnrolls 
{
    private Id _studentId;

    public StudentEnrolls()
    {
        InitializeComponent();

        this.TrackPageView();
    }


    internal async Task Refresh(Id studentId)
    {
        await await Dispatcher.InvokeAsync(async () =>
        {
            _state.UxState = UxState.Loading;
            _studentId = studentId;
            _main_three.ItemsSource = await App.Get<EnrollmentClient>().History(_studentId).ToListAsync();
            // HasItems is read after the list is assigned, so an empty history shows the empty
            // state.
            _state.UxState = _main_three.HasItems ? UxState.Content : UxState.Empty;
        });
    }

    private void _MAIN_THREE_OnLoaded(object sender, RoutedEventArgs a)
    {
        var first = _main_three.FindVisualChildren<TreeViewItem>().FirstOrDefault();
        if (first != null) first.IsExpanded = true;
    }

    private void _OnExpanded(object sender, RoutedEventArgs a)
    {
        if (sender is not TreeView tree || tree.SelectedItem is not AchievementModel) return;
        // Items whose DataContext is the selected entry are skipped, so only that entry stays
        // open.
        foreach (var item in tree.FindVisualChildren<TreeViewItem>().Where(entry => entry.DataContext != tree?.SelectedItem))
        {
            item.IsExpanded = false;
        }
    }
}
