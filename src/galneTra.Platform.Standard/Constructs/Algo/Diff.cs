using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared;
using System.Collections;
using System.Reflection;

namespace galneTra.Platform.Standard.Constructs.Algo;

public class Diff
{
    private readonly IEqualityComparer<object> _comparer;
    private readonly Func<DiffItem, bool> _onDiff;
    private readonly Func<Type, Type> _typeResolver;
    /// <summary>
    /// The default comparer matches collection items by their Equals override.
    /// </summary>
    public Diff() : this(EqualityComparer<object>.Default, null, null)
    {
    }

    // Track visited references per-comparison to eliminate cycles
    private readonly HashSet<object> _visitedCurrent = new(EqualityComparer<object>.Default);
    private readonly HashSet<object> _visitedDesired = new(EqualityComparer<object>.Default);

    /// <summary>
    /// Construct a Diff instance.
    /// </summary>
    /// <param name="comparer">Main comparer used for collection matching by value. If you want reference-only semantics for collection items, pass a comparer that implements reference comparing; this code avoids infinite loops regardless.</param>
    /// <param name="onDiff">Optional filter invoked for each difference; only differences for which it returns true are yielded.</param>
    /// <param name="typeResolver">Optional function that resolves the type to compare from a runtime type (defaults to unwrapping the type).</param>
    public Diff(IEqualityComparer<object> comparer, Func<DiffItem, bool> onDiff = null, Func<Type, Type> typeResolver = null)
    {
        ArgumentNullException.ThrowIfNull(comparer);
        _comparer = comparer;
        // With no filter, every difference is kept.
        _onDiff = onDiff ?? (_ => true);
        _typeResolver = typeResolver ?? (e => e.Unwrap());
    }
    public IEnumerable<DiffItem> Compare<T>(T desired, T current)
    {
        if (current is null && desired is null)
        {
            return [];
        }

        if (current is null)
        {
            DiffItem item = new()
            {
                Target = null,
                Property = null,
                Value = desired,
                Action = DiffAction.Add
            };

            return _onDiff(item) ? [item] : [];
        }

        if (desired is null)
        {
            DiffItem item = new()
            {
                Target = null,
                Property = null,
                Value = current,
                Action = DiffAction.Remove
            };

            return _onDiff(item) ? [item] : [];
        }

        // The property set is taken from the resolved runtime type of current, so desired must
        // expose the same properties.
        return CompareProperties(desired, current, _typeResolver(current.GetType()));
    }

    private IEnumerable<DiffItem> CompareProperties(object desired, object current, Type type)
    {
        // Avoid revisiting pairs and short-circuit cycles.
        if (!_visitedCurrent.Add(current)) yield break;
        if (!_visitedDesired.Add(desired))
        {
            // When the desired side was already visited, drop the mark just added for current so
            // that a pair that was not walked leaves no trace.
            _visitedCurrent.Remove(current);
            yield break;
        }
        // CompareProperties is an iterator, so this pair is marked visited only when enumeration
        // starts. The marks are cleared when the core enumeration ends or is disposed.
        foreach (DiffItem d in ComparePropertiesCore(desired, current, type))
            yield return d;
    }
    private IEnumerable<DiffItem> ComparePropertiesCore(object desired, object current, Type type)
    {
        PropertyInfo[] props = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            .OrderBy(p => p.MetadataToken) // stable order
            .ToArray();

        // The finally block runs when enumeration completes or when the enumerator is disposed
        // early, for example by a caller's Take or break. Either way the pair stops counting as on
        // the path, so the same objects can be compared again through another branch.
        try
        {
            foreach (PropertyInfo prop in props)
            {
                object currentVal = prop.GetValue(current);
                object desiredVal = prop.GetValue(desired);

                Type propType = prop.PropertyType;
                // Primitive properties are never recursed into; a mismatch becomes an Assign of
                // the desired value onto the current object.
                if (PrimitiveExtensions.IsPrimitive(propType))
                {
                    if (!propType.PrimitiveEquals(currentVal, desiredVal))
                    {
                        DiffItem item = new()
                        {
                            Target = current,
                            Property = prop,
                            Value = desiredVal,
                            Action = DiffAction.Assign
                        };
                        if (_onDiff(item)) yield return item;
                    }
                    continue;
                }

                if (propType.IsCollection())
                {
                    foreach (DiffItem d in CompareCollectionProperty(current, prop, currentVal, desiredVal))
                        yield return d;
                    continue;
                }

                // nested complex object (non-collection)
                foreach (DiffItem res in CompareComplexProperty(current, prop, currentVal, desiredVal))
                    yield return res;
            }
        }
        finally
        {
            _visitedCurrent.Remove(current);
            _visitedDesired.Remove(desired);
        }
    }


    // Compare complex (non-collection) nested properties; handles nulls and cycles.
    private IEnumerable<DiffItem> CompareComplexProperty(object parent, PropertyInfo prop, object currentVal, object desiredVal)
    {
        if (currentVal is null && desiredVal is null)
            yield break;

        if (currentVal is null)
        {
            // New nested object added in desired
            DiffItem add = new()
            {
                Target = parent,
                Property = prop,
                Value = desiredVal,
                Action = DiffAction.Assign
            };
            if (_onDiff(add)) yield return add;
            yield break;
        }

        if (desiredVal is null)
        {
            // Removed nested object
            DiffItem remove = new()
            {
                Target = parent,
                Property = prop,
                Value = null,
                Action = DiffAction.Assign
            };
            if (_onDiff(remove)) yield return remove;
            yield break;
        }

        // Both exist: recurse with cycle protection
        foreach (DiffItem r in CompareProperties(desiredVal, currentVal, _typeResolver(currentVal.GetType())))
            yield return r;
    }

    private IEnumerable<DiffItem> CompareCollectionProperty(object parent, PropertyInfo prop, object currentVal, object desiredVal)
    {
        if (currentVal is null && desiredVal is null)
            yield break;

        // A collection that is null on one side is reported as one Assign of the whole collection
        // rather than as an Add or Remove per item.
        if (currentVal is null)
        {
            DiffItem item = new()
            {
                Target = parent,
                Property = prop,
                Value = desiredVal,
                Action = DiffAction.Assign
            };

            if (_onDiff(item)) yield return item;
            yield break;
        }

        if (desiredVal is null)
        {
            DiffItem item = new()
            {
                Target = parent,
                Property = prop,
                Value = null,
                Action = DiffAction.Assign
            };

            if (_onDiff(item)) yield return item;
            yield break;
        }

        // Collections assumed non-null below due to early return above.
        List<object> currentItems = [.. ((IEnumerable)currentVal).Cast<object>()];
        List<object> desiredItems = [.. ((IEnumerable)desiredVal).Cast<object>()];

        List<object> unmatchedCurrent = [.. currentItems];
        // Each current item can be matched at most once, so duplicates are paired one-for-one
        // rather than all against the first.
        List<(object Current, object Desired)> matched = [];
        List<object> unmatchedDesired = [];

        foreach (object desiredItem in desiredItems)
        {
            // Matching is greedy: each desired item takes the first unmatched current item the
            // comparer accepts, which costs O(n*m) comparisons. For current [a, a, b] and desired
            // [a, c], the first a is matched, c is an Add, and the second a and b are Removes.
            int index = unmatchedCurrent.FindIndex(c => _comparer.Equals(c, desiredItem));
            if (index >= 0)
            {
                matched.Add((unmatchedCurrent[index], desiredItem));
                unmatchedCurrent.RemoveAt(index);
            }
            else
            {
                unmatchedDesired.Add(desiredItem);
            }
        }

        // Added
        foreach (object add in unmatchedDesired)
        {
            DiffItem item = new()
            {
                Target = parent,
                Property = prop,
                Value = add,
                Action = DiffAction.Add
            };

            if (_onDiff(item)) yield return item;
        }

        // Removed
        foreach (object rem in unmatchedCurrent)
        {
            DiffItem item = new()
            {
                Target = parent,
                Property = prop,
                Value = rem,
                Action = DiffAction.Remove
            };

            if (_onDiff(item)) yield return item;
        }

        // Matched pairs that are complex -> recurse using the resolved runtime type of the current item.
        foreach ((object Current, object Desired) pair in matched)
        {
            object cur = pair.Current, des = pair.Desired;
            // A null item can still be matched if the comparer treats two nulls as equal, but
            // there are no properties to walk, so the pair is skipped.
            if (cur is null || des is null) continue;
            // The type is resolved from the current item's runtime type, not from the collection's
            // element type, so subclass properties are compared as well.
            Type runtimeType = _typeResolver(cur.GetType());
            // Only recurse for non-primitive/complex items
            if (!PrimitiveExtensions.IsPrimitive(runtimeType))
            {
                // recurse with visited-guards
                foreach (DiffItem itm in CompareProperties(des, cur, runtimeType))
                    yield return itm;
            }
        }
    }
}

/// <summary>
/// Generic convenience wrapper that adapts an <see cref="IEqualityComparer{T}"/>
/// to the non-generic comparer used by <see cref="Diff"/>.
/// </summary>
public class Diff<T>(IEqualityComparer<T> comparer) : Diff(new TypedComparerAdapter(comparer))
{

    private sealed class TypedComparerAdapter(IEqualityComparer<T> inner) : IEqualityComparer<object>
    {
        private IEqualityComparer<T> ceq = inner;
        public bool Equals(object x, object y)
        {
            // When both values are T, equality is delegated to the typed comparer. Otherwise,
            // including nulls, default object equality is used.
            if (x is T tx && y is T ty) return ceq.Equals(tx, ty);
            // fall back to default equality when either value is not a T
            return EqualityComparer<object>.Default.Equals(x, y);
        }
        public int GetHashCode(object obj)
        {
            // The hash path is kept consistent with Equals so that the adapter also works in
            // hashed collections.
            if (obj is T tx) return ceq.GetHashCode(tx);
            return EqualityComparer<object>.Default.GetHashCode(obj);
        }
    }
}
