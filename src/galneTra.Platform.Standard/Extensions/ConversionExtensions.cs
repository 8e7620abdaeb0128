/*
 * Extension methods that format numbers as percent or currency text, encode images as PNG bytes,
 * read booleans from strings, copy sequences into observable collections, and map types or
 * entities to an EntityKind built from the type name. The entity Kind overloads pass the runtime
 * type to the Type overload, which stores each result in a shared concurrent cache so each type's
 * name is trimmed once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;

using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Extensions;

public static class ConversionExtensions
{
    public static string ToPercent(this double? @decimal)
    {
        // A null value becomes 0. The "P" format multiplies by 100, so 0.25 renders as 25 percent,
        // with digits and symbol placement set by the current UI culture.
        return @decimal.GetValueOrDefault().ToString("P", CultureInfo.CurrentUICulture);
    }

    public static string ToPercent(this double @decimal)
    {
        return @decimal.ToString("P", CultureInfo.CurrentUICulture);
    }

    public static string ToPercent(this decimal @decimal)
    {
        return @decimal.ToString("P", CultureInfo.CurrentUICulture);
    }

    public static string ToPercent(this decimal? @decimal)
    {
        // Unlike the other overloads, this one formats with the invariant culture, so its output
        // does not change with the current UI culture.
        return @decimal.GetValueOrDefault().ToString("P", CultureInfo.InvariantCulture);
    }

    public static string ToCurrency(this decimal? @decimal, string symbol)
    {
        return @decimal.GetValueOrDefault().ToCurrency(symbol);
    }

    public static string ToCurrency(this decimal number, string symbol)
    {
        // The symbol is always prepended, whatever the culture's own symbol position. For example,
        // 1234.5 with "$" under an en-US culture gives "$1,234.50".
        return symbol + number.ToString("N2", CultureInfo.CurrentUICulture);
    }

    public static byte[] AsByteArray(this Image imageIn)
    {
        try
        {
            using var memoryStream = new MemoryStream();
            // Any exception, including one from a null image, is caught and produces an empty
            // array instead.
            imageIn.Save(memoryStream, ImageFormat.Png);
            return memoryStream.ToArray();
        }
        catch
        {
            return Array.Empty<byte>();
        }
    }

    public static bool ToBool(this string @string)
    {
        // Null, unparseable text and "false" all yield false. bool.TryParse ignores case and
        // surrounding whitespace.
        return bool.TryParse(@string, out var boolean) && boolean;
    }

    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
    {
        return new ObservableCollection<T>(enumerable);
    }

    public static ObservableDictionary<TKey, TElement> ToObservableDictionary<TSource, TKey, TElement>(
        this IEnumerable<TSource> source,
        Func<TSource, TKey> keySelector,
        Func<TSource, TElement> elementSelector)
    {
        var observableDictionary = new ObservableDictionary<TKey, TElement>();

        foreach (var value in source)
            observableDictionary.Add(keySelector(value), elementSelector(value));

        return observableDictionary;
    }

    public static EntityKind Kind(this Type entity)
    {
        // The suffixes are removed in this order, each at most once. For example,
        // "ICustomerModel`1" becomes "ICustomerModel", then "ICustomer", then "Customer", and
        // "OrderModelProxy" becomes "OrderModel", then "Order".
        return _entityKindCache.GetOrAdd(entity, type =>
        {
            var name = type.Name;

            if (type.IsGenericType)
                name = type.Name.Substring(0, type.Name.IndexOf('`'));

            if (name.EndsWith("Proxy"))
                name = name.Substring(0, name.Length - 5);

            if (name.EndsWith("Model"))
                name = name.Substring(0, name.Length - 5);

            if (name.EndsWith("CreateForm"))
                name = name.Substring(0, name.Length - 10);

            if (name.EndsWith("UpdateForm"))
                name = name.Substring(0, name.Length - 10);

            if (name.EndsWith("Base"))
                name = name.Substring(0, name.Length - 4);

            // The first character of any interface name is dropped.
            if (type.IsInterface)
                name = name.Substring(1);

            return new EntityKind(name);
        });
    }

    public static EntityKind? Kind(this IHaveId<Id>? entity)
    {
        // A null entity yields null. The runtime type is used, so a subclass such as a proxy is
        // keyed by its own name.
        return entity?.GetType().Kind();
    }

    public static EntityKind? Kind(this IHaveId? entity)
    {
        return entity?.GetType().Kind();
    }

    /// <summary>
    /// Shared across threads. Under contention, GetOrAdd may run the factory more than once, but
    /// only one result is stored per type.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, EntityKind> _entityKindCache = new();
}
