/*
 * Helpers on tree views.
 */
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Shared.Extensions;

public static class TreeViewHelper
{
    /// <summary>Expands and selects the first item of the tree once its containers exist.</summary>
    public static void OpenFirstItem(this TreeView tree)
    {
        tree.Dispatcher.InvokeAsync(() =>
        {
            if (tree.Items.Count == 0 || tree.ItemContainerGenerator.ContainerFromIndex(0) is not TreeViewItem item)
                return;
            item.IsExpanded = true;
            item.IsSelected = true;
        }, System.Windows.Threading.DispatcherPriority.Loaded);
    }
}
