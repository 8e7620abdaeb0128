/*
 * Extension helpers for concurrent and plain dictionaries. They cover lazy get-or-add that either
 * disposes a losing value or shares one in-flight task per key, in-place update or counting of
 * entries, and bulk copy or append where later pairs overwrite earlier ones.
 */
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace galneTra.Platform.Standard.Extensions;

public static class DictionaryExtensions
{
    /// <summary>
    /// Loops until a value is read or this caller's value wins TryAdd; racing callers may each run
    /// the factory, and each losing instance is disposed.
    /// </summary>
    public static TValue GetOrAddWithDispose<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory) where TValue : IDisposable
    {
        while (true)
        {
            if (dictionary.TryGetValue(key, out TValue? value)) return value;
            value = valueFactory(key);
            if (dictionary.TryAdd(key, value)) return value;
            value.Dispose();
        }
    }

    /// <summary>
    /// Gets the value for an existing key in the ConcurrentDictionary, or adds a new one if it doesn't exist.
    /// If there are multiple concurrent requests for the same new key, only one valueFactory runs, and the result is shared among all callers.
    /// </summary>
    public static async Task<TValue> GetOrAddAsync<TKey, TValue>(this ConcurrentDictionary<TKey, Task<TValue>> dictionary, TKey key, Func<TKey, Task<TValue>> valueFactory)
    {
        TaskCompletionSource<TValue> tcs;
        // Only the caller whose TryAdd stores its task runs the factory, while readers await that
        // same task; a failed TryAdd retries the read because another caller stored a task in
        // between.
        do
        {
            if (dictionary.TryGetValue(key, out Task<TValue>? existing))
            {
                return await existing;
            }
            // RunContinuationsAsynchronously keeps awaiting callers from resuming inline on the
            // completing thread.
            tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
        } while (!dictionary.TryAdd(key, tcs.Task));

        try
        {
            TValue result = await valueFactory(key);
            tcs.TrySetResult(result);
            return await tcs.Task;
        }
        catch (Exception ex)
        {
            // Waiting callers see the same exception, and removing the key lets a later call run
            // the factory again instead of reusing the fault.
            tcs.SetException(ex);
            dictionary.TryRemove(key, out _);

            throw;
        }
    }

    public static Dictionary<TKey, TValue> Add<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Action<TValue> action)
    {
        if (dictionary.ContainsKey(key))
        {
            action(dictionary[key]);
        }
        else
        {
            dictionary.Add(key, default!);
            action(dictionary[key]);
        }

        return dictionary;
    }

    public static Dictionary<TKey, int> Increment<TKey>(this Dictionary<TKey, int> dictionary, TKey key, int value = 1)
    {
        // A missing key starts at value, so Increment(k, 3) twice gives 3 then 6.
        if (!dictionary.TryAdd(key, value)) dictionary[key] += value;

        return dictionary;
    }

    public static TValue GetOrAdd<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
    {
        // The factory is only checked and called on a miss; Add throws if the factory itself
        // inserted the key.
        if (dictionary.TryGetValue(key, out TValue? value)) return value;
        ArgumentNullException.ThrowIfNull(valueFactory);
        value = valueFactory(key);
        dictionary.Add(key, value);

        return value;
    }

    public static void CopyTo<TKey, TValue>
    (
        this KeyValuePair<TKey, TValue>[] values,
        Dictionary<TKey, TValue> dictionary
    )
    {
        // Indexer assignment overwrites, so a duplicate key ends with its last value.
        foreach ((TKey key, TValue value) in values) dictionary[key] = value;
    }

    public static void CopyTo<TKey, TValue>
    (
        this IReadOnlyDictionary<TKey, TValue> baseDictionary,
        Dictionary<TKey, TValue> dictionary
    )
    {
        foreach ((TKey key, TValue value) in baseDictionary) dictionary[key] = value;
    }

    public static void Append<TKey, TValue>
    (
        this IDictionary<TKey, TValue> dictionary,
        params (TKey key, TValue value)[] properties
    )
    {
        foreach ((TKey key, TValue value) in properties)
            dictionary[key] = value;
    }
    
    public static void Append<TKey, TValue>
    (
        this IDictionary<TKey, TValue> dictionary,
        params (TKey key, string? value)[] properties
    )
    {
        foreach ((TKey key, string? value) in properties)
            dictionary[key] = value is null ? default! : (TValue)(object)value;
    }
} 
