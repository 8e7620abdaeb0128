/*
 * Turns $select-style projection strings such as "id,author(name,email)" into a tree of QueryNode
 * records and caches the parsed trees. It also caches, per type, maps from JSON property names to
 * compiled getters. QueryParser first checks the length, then looks up a MemoryCache keyed by the
 * query text and the depth limit. Only on a miss does it run a recursive-descent parser that walks
 * a span with a shared index. ProjectionCache builds each map once per type and serializer options
 * pair, pairing System.Text.Json metadata with expression-compiled accessors.
 */
using System.Buffers;
using System.Collections.Frozen;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace galneTra.Platform.Standard.Constructs.Algo;

/// <summary>
/// Configuration for query projection.
/// </summary>
public sealed class QueryProjectionOptions
{
    /// <summary>
    /// Maximum length of the query string to prevent DoS via excessive unique keys.
    /// </summary>
    public int MaxSelectLength { get; set; } = 4096;

    /// <summary>
    /// Maximum number of parsed query templates to cache.
    /// </summary>
    public int MaxCacheSize { get; set; } = 512;

    /// <summary>
    /// Number of EF Core entities to process in a single batch before flushing.
    /// Balances fast-path streaming with memory constraints.
    /// </summary>
    public int FlushBatchSize { get; set; } = 128;
}

/// <summary>
/// Parsed $select query tree node using Span-based parsing.
/// </summary>
public sealed record QueryNode(
    string Name,
    IReadOnlyDictionary<string, QueryNode> Children);

/// <summary>
/// Represents a cached, JIT-compiled property accessor block.
/// </summary>
public readonly record struct ProjectedProperty(
    System.Text.Json.Serialization.Metadata.JsonPropertyInfo JsonPropertyInfo,
    Func<object, object> Getter);

public sealed class QueryParser : IQueryParser, IDisposable
{
    private readonly QueryProjectionOptions _options;
    private readonly MemoryCache _cache;

    public QueryParser(IOptions<QueryProjectionOptions> options)
    {
        _options = options.Value;
        // Every entry is stored with Size 1, so the limit counts parsed queries; a zero or
        // negative setting falls back to 512.
        _cache = new MemoryCache(new MemoryCacheOptions
        {
            SizeLimit = _options.MaxCacheSize > 0 ? _options.MaxCacheSize : 512
        });
    }

    public QueryNode Parse(string query, int maxDepth)
    {
        // Blank input yields an empty root without touching the cache.
        if (string.IsNullOrWhiteSpace(query))
            return new QueryNode(string.Empty, FrozenDictionary<string, QueryNode>.Empty);

        // Checked before the cache lookup, so overlong strings never become cache keys.
        if (query.Length > _options.MaxSelectLength)
            throw new FormatException($"$select query exceeds maximum length of {_options.MaxSelectLength} characters.");

        // The depth limit is part of the key because the same text can parse at one depth and
        // throw at a lower one.
        var cacheKey = (query, maxDepth);
        if (_cache.TryGetValue(cacheKey, out QueryNode? cachedNode) && cachedNode != null)
            return cachedNode;

        // A query that throws is never cached, so it is parsed again on every call.
        var node = ParseInternal(query, maxDepth);
        _cache.Set(cacheKey, node, new MemoryCacheEntryOptions { Size = 1 });

        return node;
    }

    private static QueryNode ParseInternal(string query, int maxDepth)
    {
        var span = query.AsSpan();
        var index = 0;
        var rootChildren = ParseList(span, ref index, 0, maxDepth);
        SkipWhitespace(span, ref index);

        // Leftover input means the top-level list stopped early, for example at a stray ')': in
        // "a)b" the list ends at index 1 and this throws.
        if (index < span.Length)
            throw new FormatException($"Unexpected character '{span[index]}' at position {index}.");

        return new QueryNode(string.Empty, rootChildren);
    }

    private static IReadOnlyDictionary<string, QueryNode> ParseList(
        ReadOnlySpan<char> span,
        ref int index,
        int currentDepth,
        int maxDepth)
    {
        // The root list is depth 0 and each '(' adds one: with maxDepth 1, "a(b(c))" reaches depth
        // 2 inside b and throws.
        if (currentDepth > maxDepth)
            throw new FormatException($"Exceeded maximum nesting depth of {maxDepth}.");

        // Names match ignoring case, and a repeated name replaces the earlier node, so "a(x),A"
        // keeps only a childless entry.
        var children = new Dictionary<string, QueryNode>(StringComparer.OrdinalIgnoreCase);
        while (index < span.Length)
        {
            SkipWhitespace(span, ref index);
            if (index >= span.Length || span[index] == ')')
                break;

            var name = ParseName(span, ref index);
            // An empty name means the current character cannot start one, as in "a,,b" or "a,.b".
            if (string.IsNullOrEmpty(name))
                throw new FormatException($"Invalid or missing field name at position {index}.");

            IReadOnlyDictionary<string, QueryNode> subChildren = FrozenDictionary<string, QueryNode>.Empty;
            SkipWhitespace(span, ref index);

            if (index < span.Length && span[index] == '(')
            {
                index++; // Consume '('
                subChildren = ParseList(span, ref index, currentDepth + 1, maxDepth);
                SkipWhitespace(span, ref index);

                // The nested call stops at ')' or at end of input, so an unclosed group such as
                // "a(b" is caught here.
                if (index >= span.Length || span[index] != ')')
                    throw new FormatException($"Missing closing ')' at position {index}.");

                index++; // Consume ')'
            }

            children[name] = new QueryNode(name, subChildren);
            SkipWhitespace(span, ref index);

            // A trailing comma is accepted: in "a," the comma is consumed and the loop ends at end
            // of input.
            if (index < span.Length && span[index] == ',')
            {
                index++; // Consume ','
            }
            else if (index < span.Length && span[index] != ')')
            {
                // Names separated only by whitespace, as in "a b", fail here.
                throw new FormatException($"Expected ',' or ')' at position {index}, found '{span[index]}'.");
            }
        }

        // Frozen dictionaries are read-only, so cached trees can be handed to every caller.
        return children.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static string ParseName(ReadOnlySpan<char> span, ref int index)
    {
        // '*' is a complete name by itself, so "*x" returns "*" and the caller then rejects the
        // 'x'.
        var start = index;
        if (index < span.Length && span[index] == '*')
        {
            index++;
            return "*";
        }

        // A name is a run of Unicode letters, digits, '_' and '-'; any other character ends it.
        while (index < span.Length && (char.IsLetterOrDigit(span[index]) || span[index] == '_' || span[index] == '-'))
        {
            index++;
        }

        return span.Slice(start, index - start).ToString();
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private static void SkipWhitespace(ReadOnlySpan<char> span, ref int index)
    {
        while (index < span.Length && char.IsWhiteSpace(span[index]))
        {
            index++;
        }
    }

    public void Dispose()
    {
        // Releases the cache and all parsed trees held in it.
        _cache.Dispose();
    }
}

internal static class ProjectionCache
{
    /// <summary>
    /// Values are wrapped in Lazy so that, even when concurrent GetOrAdd calls race, the stored
    /// entry builds its map only once.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<
        (Type Type, System.Text.Json.JsonSerializerOptions Options),
        Lazy<IReadOnlyDictionary<string, ProjectedProperty>>> _propMap = new();

    public static IReadOnlyDictionary<string, ProjectedProperty> GetProperties(
        Type type, System.Text.Json.JsonSerializerOptions options) =>
        _propMap.GetOrAdd((type, options), key =>
            new Lazy<IReadOnlyDictionary<string, ProjectedProperty>>(() => BuildPropertyMap(key.Type, key.Options))
        ).Value;

    private static IReadOnlyDictionary<string, ProjectedProperty> BuildPropertyMap(
        Type type, System.Text.Json.JsonSerializerOptions options)
    {
        var dict = new Dictionary<string, ProjectedProperty>(StringComparer.OrdinalIgnoreCase);
        // Readable public instance properties without indexer parameters are grouped by name
        // ignoring case. Where a derived class redeclares a property, Aggregate keeps the most
        // derived declaration, so Base.Id and Derived.Id resolve to Derived.Id.
        var propLookup = type
            .GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(
                g => g.Key,
                g => g.Aggregate((a, b) => b.DeclaringType!.IsSubclassOf(a.DeclaringType!) ? b : a),
                StringComparer.OrdinalIgnoreCase);

        // The JSON contract decides which members appear and under what names; members with no
        // contract getter are skipped.
        foreach (var jsonProp in options.GetTypeInfo(type).Properties
                     .Where(p => p.Get != null))
        {
            Func<object, object> getter;

            // The lookup uses the JSON name, so a camelCase "id" still matches Id ignoring case. A
            // renamed "user_name" finds no CLR property and takes the contract getter instead.
            if (propLookup.TryGetValue(jsonProp.Name, out var propInfo))
            {
                // Build a typed accessor: (object obj) => (object)((T)obj).Prop
                var instanceParam = System.Linq.Expressions.Expression.Parameter(typeof(object), "instance");
                var convertInstance = System.Linq.Expressions.Expression.Convert(instanceParam, type);
                var accessProp = System.Linq.Expressions.Expression.Property(convertInstance, propInfo);
                var convertResult = System.Linq.Expressions.Expression.Convert(accessProp, typeof(object));
                var lambda = System.Linq.Expressions.Expression
                    .Lambda<Func<object, object>>(convertResult, instanceParam);
                // Compiled once per property for each type and options pair; the final conversion
                // boxes value-type results.
                getter = lambda.Compile();
            }
            else
            {
                // Fallback for edge cases — existing delegate
                getter = jsonProp.Get!;
            }

            // Entries are keyed by JSON name ignoring case, so a later contract property whose
            // name differs only in case overwrites an earlier one.
            dict[jsonProp.Name] = new ProjectedProperty(jsonProp, getter);
        }

        return dict.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True when the type exposes at least one readable JSON property; the call builds and caches
    /// the map as a side effect.
    /// </summary>
    public static bool SupportsNestedProjection(Type type, System.Text.Json.JsonSerializerOptions options) =>
        GetProperties(type, options).Count > 0;
}
