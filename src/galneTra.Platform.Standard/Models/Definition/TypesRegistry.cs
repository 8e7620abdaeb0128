/*
 * Process-wide map from category name to an array of types, with case-insensitive keys, filled
 * through AddCategory and read through GetTypes, for example the "Rules" category.
 */
using System.Collections.Concurrent;

namespace galneTra.Platform.Standard.Models.Definition;

public static class TypesRegistry
{
    private static readonly ConcurrentDictionary<string, Type[]> _categories
        = new(StringComparer.OrdinalIgnoreCase);

    // ------------------------------------------------------------------
    // Registration — thread-safe; merging deduplicates by FullName
    // ------------------------------------------------------------------
    public static void AddCategory(string category, params Type[] types)
    {
        // The first call for a category stores the array as passed, unsorted and with any
        // duplicates; later calls merge, keep the first type per FullName and sort. Example: (B,
        // A) then (A, C) gives [A, B, C].
        _categories.AddOrUpdate(
            category,
            addValue: types,
            updateValueFactory: (_, existing) => [.. existing
                .Concat(types)
                .DistinctBy(e => e.FullName)
                .OrderBy(e => e.FullName)]);
    }

    // ------------------------------------------------------------------
    // Retrieval
    // ------------------------------------------------------------------
    public static Type[] GetTypes(string category)
        => _categories.TryGetValue(category, out var types) ? types : [];
}
