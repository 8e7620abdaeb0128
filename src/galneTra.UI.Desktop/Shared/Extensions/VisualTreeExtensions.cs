/*
 * Walks the visual tree below an element.
 */
namespace galneTra.UI.Desktop.Shared.Extensions;

public static class VisualTreeExtensions
{
    /// <summary>All descendants of the element, depth first, that are of type <typeparamref name="T"/>.</summary>
    public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
    {
        if (parent is null)
            yield break;
        for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
        {
            var child = VisualTreeHelper.GetChild(parent, i);
            if (child is T match)
                yield return match;
            foreach (var descendant in FindVisualChildren<T>(child))
                yield return descendant;
        }
    }
}
