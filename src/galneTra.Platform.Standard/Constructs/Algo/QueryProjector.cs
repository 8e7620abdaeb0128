/*
 * Writes an object graph as JSON while keeping only the members that a parsed query selects,
 * recursing through objects, dictionaries, synchronous sequences and asynchronous sequences. The
 * query string is parsed once into a QueryNode tree, and each level of the tree is matched against
 * the current value. A child node that has children of its own causes recursion, while a leaf node
 * serializes its value whole through JsonSerializer. Property metadata comes from ProjectionCache
 * by type and options, and per-type reflection results are kept in static caches shared by every
 * instance. With ReferenceHandler.IgnoreCycles, a set of the objects on the current path is passed
 * through every call.
 */
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace galneTra.Platform.Standard.Constructs.Algo;

public sealed class QueryProjector : IQueryProjector
{
  /// <summary>
  /// Number of sequence items written between writer flushes.
  /// </summary>
  private readonly int _flushBatchSize;

  public QueryProjector(IQueryParser parser, IOptions<QueryProjectionOptions> options)
  {
    this.parser         = parser;
    // For example, FlushBatchSize = 0 or -5 gives 128, which also keeps the modulo in the flush
    // checks from dividing by zero.
    this._flushBatchSize = options.Value.FlushBatchSize > 0 ? options.Value.FlushBatchSize : 128;
  }

  public Task WriteProjectedAsync<T>(Utf8JsonWriter writer, T source, string query,
                                     JsonSerializerOptions options,
                                     CancellationToken cancellationToken = default)
  {
    // Uses the runtime type so that properties of a derived type are projected, falling back to T
    // only when source is null.
    Type sourceType = source?.GetType() ?? typeof(T);
    return WriteProjectedAsync(writer, source, sourceType, query, options, cancellationToken);
  }

  public async Task WriteProjectedAsync(Utf8JsonWriter writer, object? source, Type sourceType,
                                        string query,
                                        JsonSerializerOptions options,
                                        CancellationToken cancellationToken = default)
  {
    // An empty or whitespace query means no projection, so the value is serialized whole with the
    // given options.
    if (string.IsNullOrWhiteSpace(query))
    {
      JsonSerializer.Serialize(writer, source, sourceType, options);
      return;
    }

    // A MaxDepth of 0 on JsonSerializerOptions means the library default of 64, and that same
    // limit is handed to the parser.
    int maxDepth = options.MaxDepth is not 0 ? options.MaxDepth : 64;
    QueryNode mask = parser.Parse(query, maxDepth);
    // Cycle tracking is on only for IgnoreCycles. The set compares by reference, so distinct
    // objects with a custom Equals are never mistaken for each other.
    HashSet<object>? cycles = null;
    if (options.ReferenceHandler == ReferenceHandler.IgnoreCycles)
    {
      cycles = new HashSet<object>(ReferenceEqualityComparer.Instance);
    }
    else if (options.ReferenceHandler == ReferenceHandler.Preserve)
    {
      // Preserve would need $id/$ref metadata that this writer does not emit, so it is refused
      // before anything is written.
      throw new NotSupportedException("ReferenceHandler.Preserve is not supported during projection.");
    }

    await WriteNodeAsync(writer, source, sourceType, mask, options, cycles, cancellationToken)
      .ConfigureAwait(false);
  }

  /// <summary>
  /// Central dispatcher: it writes null for a null value, checks for cycles, then chooses a writer
  /// by the shape of the value, and the chosen writer recurses back here.
  /// </summary>
  private async Task WriteNodeAsync(Utf8JsonWriter writer, object? source, Type type,
                                    QueryNode node, JsonSerializerOptions options,
                                    HashSet<object>? cycles, CancellationToken ct)
  {
    if (source is null)
    {
      writer.WriteNullValue();
      return;
    }

    // Only reference types other than string are tracked. If the object is already on the current
    // path it is written as null, matching IgnoreCycles.
    bool isTrackable = cycles is not null && !type.IsValueType && type != typeof(string);
    if (isTrackable && !cycles!.Add(source))
    {
      writer.WriteNullValue();
      return;
    }

    try
    {
      // Finds, once per type, the closed IAsyncEnumerable<> that the type implements. The second
      // check covers a type that is itself that interface, because GetInterfaces does not list the
      // type itself. A null result is cached too.
      Type? asyncEnumerableInterface = _asyncEnumerableInterfaces.GetOrAdd(type, t =>
      {
        var found = t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IAsyncEnumerable<>));
        if (found != null) return found;
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IAsyncEnumerable<>)) return t;
        return null;
      });

      // Order matters. Async sequences come first. Dictionaries are checked before IEnumerable
      // because they are enumerable and would otherwise be written as arrays of entries. Strings
      // are excluded so they are not written as character arrays.
      if (asyncEnumerableInterface != null)
      {
        await WriteAsyncEnumerableNodeAsync(writer, source, asyncEnumerableInterface, node, options, cycles, ct)
          .ConfigureAwait(false);
      }
      else if (source is IDictionary dict)
      {
        await WriteDictionaryNodeAsync(writer, dict, node, options, cycles, ct).ConfigureAwait(false);
      }
      else if (source is IEnumerable enumerable && type != typeof(string))
      {
        await WriteEnumerableNodeAsync(writer, enumerable, node, options, cycles, ct).ConfigureAwait(false);
      }
      else
      {
        await WriteObjectNodeAsync(writer, source, type, node, options, cycles, ct).ConfigureAwait(false);
      }
    }
    finally
    {
      // Removing the object on exit limits the set to the chain of ancestors, so an object reached
      // through two sibling branches is written both times.
      if (isTrackable) cycles!.Remove(source);
    }
  }

  /// <summary>
  /// Matches the signature of a closed WriteAsyncEnumerableAsync&lt;T&gt;, so an item type known
  /// only at runtime can be handled with await foreach.
  /// </summary>
  private delegate Task AsyncEnumerableWriter(
    QueryProjector projector, Utf8JsonWriter writer, object? source, QueryNode node,
    JsonSerializerOptions options, HashSet<object>? cycles, CancellationToken ct);

  /// <summary>
  /// Static caches shared by every instance: writer delegates by item type, and the async-sequence
  /// interface (or null) by source type.
  /// </summary>
  private static readonly ConcurrentDictionary<Type, AsyncEnumerableWriter> _asyncEnumerableMethods = new();
  private static readonly ConcurrentDictionary<Type, Type?> _asyncEnumerableInterfaces = new();

  private Task WriteAsyncEnumerableNodeAsync(Utf8JsonWriter writer, object? source, Type asyncEnumerableInterface,
                                             QueryNode node, JsonSerializerOptions options,
                                             HashSet<object>? cycles, CancellationToken ct)
  {
    Type itemType = asyncEnumerableInterface.GetGenericArguments()[0];
    // The delegate is built by reflection the first time an item type appears and is reused after
    // that.
    AsyncEnumerableWriter writerDelegate = _asyncEnumerableMethods.GetOrAdd(itemType, CreateAsyncEnumerableWriter);
    return writerDelegate(this, writer, source, node, options, cycles, ct);
  }

  private static AsyncEnumerableWriter CreateAsyncEnumerableWriter(Type itemType)
  {
    // Closes the generic static method over the item type and binds it to the delegate. The two
    // parameter lists must stay identical or CreateDelegate throws.
    var method = typeof(QueryProjector).GetMethod(nameof(WriteAsyncEnumerableAsync), System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)!.MakeGenericMethod(itemType);
    return (AsyncEnumerableWriter)method.CreateDelegate(typeof(AsyncEnumerableWriter));
  }

  private static async Task WriteAsyncEnumerableAsync<T>(
    QueryProjector projector, Utf8JsonWriter writer, object? source, QueryNode node,
    JsonSerializerOptions options, HashSet<object>? cycles, CancellationToken ct)
  {
    writer.WriteStartArray();
    int count = 0;
    // Cancellation reaches the enumerator through WithCancellation. Each element is projected with
    // the same node, so the query applies to every element.
    await foreach (var item in ((IAsyncEnumerable<T>)source!).WithCancellation(ct).ConfigureAwait(false))
    {
      if (item is null) writer.WriteNullValue();
      else await projector.WriteNodeAsync(writer, item, item.GetType(), node, options, cycles, ct)
             .ConfigureAwait(false);
      // Null elements count toward the batch here. With a batch of 128, the writer flushes after
      // the 128th element, the 256th, and so on.
      if (++count % projector._flushBatchSize == 0) await writer.FlushAsync(ct).ConfigureAwait(false);
    }
    writer.WriteEndArray();
  }

  private async Task WriteEnumerableNodeAsync(Utf8JsonWriter writer, IEnumerable enumerable,
                                              QueryNode node, JsonSerializerOptions options,
                                              HashSet<object>? cycles, CancellationToken ct)
  {
    writer.WriteStartArray();
    int count = 0;
    foreach (object? item in enumerable)
    {
      if (item is null)
      {
        writer.WriteNullValue();
      }
      else
      {
        Type itemType = item.GetType();
        // When the query has sub-selections but the element cannot be projected into, the element
        // is serialized whole instead. This covers a string or a non-enumerable type that
        // ProjectionCache rejects.
        if (node.Children.Count > 0 &&
            (itemType == typeof(string) ||
             (!typeof(IEnumerable).IsAssignableFrom(itemType) && !ProjectionCache.SupportsNestedProjection(itemType, options))))
        {
          JsonSerializer.Serialize(writer, item, options);
        }
        else
        {
          await WriteNodeAsync(writer, item, itemType, node, options, cycles, ct)
            .ConfigureAwait(false);
        }
        // In this loop, only non-null elements advance the flush counter.
        if (++count % _flushBatchSize == 0) await writer.FlushAsync(ct).ConfigureAwait(false);
      }
    }
    writer.WriteEndArray();
  }

  private async Task WriteDictionaryNodeAsync(Utf8JsonWriter writer, IDictionary dictionary,
                                              QueryNode node, JsonSerializerOptions options,
                                              HashSet<object>? cycles, CancellationToken ct)
  {
    writer.WriteStartObject();
    bool hasWildcard = node.Children.ContainsKey("*");
    foreach (DictionaryEntry entry in dictionary)
    {
      // Keys that are not strings are skipped. String keys are written as they are, without any
      // DictionaryKeyPolicy.
      if (entry.Key is not string key) continue;
      if (!(hasWildcard || node.Children.ContainsKey(key))) continue;
      writer.WritePropertyName(key);
      object? value = entry.Value;
      // Recursion happens only when the key has its own child node with further selections. A
      // match through the wildcard, or through a leaf node, serializes the value whole.
      if (node.Children.TryGetValue(key, out var childNode) && childNode.Children.Count > 0 && value is not null)
      {
        Type valueType = value.GetType();
        if (valueType == typeof(string) ||
            (!typeof(IEnumerable).IsAssignableFrom(valueType) && !ProjectionCache.SupportsNestedProjection(valueType, options)))
        {
          JsonSerializer.Serialize(writer, value, options);
        }
        else
        {
          await WriteNodeAsync(writer, value, valueType, childNode!, options, cycles, ct)
            .ConfigureAwait(false);
        }
      }
      else
      {
        JsonSerializer.Serialize(writer, value, options);
      }
    }
    writer.WriteEndObject();
  }

  private async Task WriteObjectNodeAsync(Utf8JsonWriter writer, object source, Type type,
                                          QueryNode node, JsonSerializerOptions options,
                                          HashSet<object>? cycles, CancellationToken ct)
  {
    writer.WriteStartObject();
    // Properties for this type and these options come from ProjectionCache and are found by the
    // query's child names.
    IReadOnlyDictionary<string, ProjectedProperty> properties = ProjectionCache.GetProperties(type, options);
    bool hasWildcard = node.Children.ContainsKey("*");
    // With a wildcard, every property is written in cache order. Otherwise the query's children
    // drive the loop, so output follows query order and unknown names are skipped without error.
    if (hasWildcard)
    {
      foreach (KeyValuePair<string, ProjectedProperty> entry in properties)
      {
        await WriteObjectPropertyAsync(writer, source, entry.Key, entry.Value, node, options,
          cycles, ct).ConfigureAwait(false);
      }
    }
    else
    {
      foreach (KeyValuePair<string, QueryNode> childNode in node.Children)
      {
        if (properties.TryGetValue(childNode.Key, out ProjectedProperty projectedProp))
        {
          // The parent node is passed rather than the child, because WriteObjectPropertyAsync
          // looks the child up itself and needs the parent to detect a wildcard.
          await WriteObjectPropertyAsync(writer, source, childNode.Key, projectedProp, node, options,
            cycles, ct).ConfigureAwait(false);
        }
      }
    }
    writer.WriteEndObject();
  }

  /// <summary>
  /// Root node holding a single leaf "*". Given to WriteNodeAsync, it makes an object write all of
  /// its properties and, through the wildcard branch below, keeps the whole subgraph inside the
  /// projector.
  /// </summary>
  private static readonly QueryNode _fullProjectionNode = new(
    "",
    new Dictionary<string, QueryNode>(StringComparer.OrdinalIgnoreCase)
    {
      ["*"] = new("*", FrozenDictionary<string, QueryNode>.Empty)
    }.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase));

  private async Task WriteObjectPropertyAsync(Utf8JsonWriter writer, object source, string key,
                                              ProjectedProperty projectedProp, QueryNode node,
                                              JsonSerializerOptions options,
                                              HashSet<object>? cycles, CancellationToken ct)
  {
    // The output name comes from JsonPropertyInfo, so the serializer's naming, rather than the key
    // used for matching, appears in the JSON.
    object? value = projectedProp.Getter(source);
    writer.WritePropertyName(projectedProp.JsonPropertyInfo.Name);

    if (node.Children.TryGetValue(key, out var childNode) && childNode.Children.Count > 0 && value is not null)
    {
      Type valueType = value.GetType();
      if (valueType == typeof(string) ||
          (!typeof(IEnumerable).IsAssignableFrom(valueType) && !ProjectionCache.SupportsNestedProjection(valueType, options)))
      {
        JsonSerializer.Serialize(writer, value, options);
      }
      else
      {
        await WriteNodeAsync(writer, value, valueType, childNode!, options, cycles, ct).ConfigureAwait(false);
      }
    }
    else if (cycles is not null && value is not null
             && ShouldTrackForCycles(value.GetType(), options))
    {
      // Under cycle tracking, a value with no sub-selection still goes through WriteNodeAsync, so
      // back-references to ancestors become null using the shared set. For example, with a leaf
      // "owner" in the query, the owner object is written with all its properties, and its own
      // sub-objects are tracked the same way.
      QueryNode injectedNode = node.Children.ContainsKey("*") ? node : _fullProjectionNode;
      await WriteNodeAsync(writer, value, value.GetType(), injectedNode, options, cycles, ct).ConfigureAwait(false);
    }
    else
    {
      // Leaf values and scalars, and every value when cycle tracking is off, are serialized
      // directly with the caller's options.
      JsonSerializer.Serialize(writer, value, options);
    }
  }

  [MethodImpl(MethodImplOptions.AggressiveInlining)]
  private static bool ShouldTrackForCycles(Type type, JsonSerializerOptions options)
  {
    // True for reference types other than string that are sequences or that ProjectionCache can
    // project into. These are the values routed through the cycle-tracking path above.
    return type is not { IsValueType: true }
           && type != typeof(string)
           && (typeof(IEnumerable).IsAssignableFrom(type)
            || ProjectionCache.SupportsNestedProjection(type, options));
  }

  /// <summary>
  /// The parser that turns each query string into the mask tree.
  /// </summary>
  private readonly IQueryParser parser;
}
