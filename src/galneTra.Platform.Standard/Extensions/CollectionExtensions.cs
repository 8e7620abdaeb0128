using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace galneTra.Platform.Standard.Extensions;

#region Hash Set

public static class CollectionExtensions
{
    /// <summary>
    /// C# extension block that adds a static HashSet&lt;T&gt;.Empty property.
    /// </summary>
    extension<T>(HashSet<T>)
    {
        // Returns a new empty set on every access, so callers may mutate it freely.
        public static HashSet<T> Empty => [];
    }

    /// <summary>
    /// A null source gives an empty set instead of an exception.
    /// </summary>
    public static ObservableHashSet<T> ToObservableHashSet<T>(this HashSet<T>? source)
    {
        return source == null ? [] : [.. source];
    }

    /// <summary>
    /// A null source gives an empty set. Duplicates cannot occur because the source is already a
    /// set.
    /// </summary>
    public static HashSet<T> ToHashSet<T>(this ObservableHashSet<T>? source)
    {
        if (source is null)
        {
            return [];
        }

        var set = new HashSet<T>();
        foreach (var item in source)
        {
            set.Add(item);
        }

        return set;
    }

    /// <summary>
    /// Converts an <see cref="IEnumerable{T}"/> to an <see cref="ObservableHashSet{T}"/>.
    /// </summary>
    /// <typeparam name="T">The type of the elements in the collection.</typeparam>
    /// <param name="source">The source <see cref="IEnumerable{T}"/> to convert.</param>
    /// <returns>An <see cref="ObservableHashSet{T}"/> containing the elements of the source collection.</returns>
    public static ObservableHashSet<T> ToObservableHashSet<T>(this IEnumerable<T>? source)
    {
        // Duplicates in the source are collapsed by the set; null gives an empty set.
        return source == null ? [] : [.. source];
    }
}
#endregion Hash Set
