/*
 * Get-or-add helpers that keep one shared value per key when callers race on a
 * ConcurrentDictionary.
 */
namespace galneTra.Platform.Standard.Extensions;

using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

public static class ConcurrentDictionaryExtensions
{
    public static TValue GetOrAddWithDispose<TKey, TValue>(this ConcurrentDictionary<TKey, TValue> dictionary, TKey key, Func<TKey, TValue> valueFactory)
        where TValue : IDisposable
    {
        while (true)
        {
            if (dictionary!.TryGetValue(key, out var value))
                return value;

            value = valueFactory(key);

            if (dictionary.TryAdd(key, value))
                return value;

            // The factory may run on several threads at once, so a loser disposes its own instance
            // and loops to read the winner.
            value.Dispose();
        }
    }

    public static async Task<TValue> GetOrAddAsync<TKey, TValue>(this ConcurrentDictionary<TKey, Task<TValue>> dictionary, TKey key, Func<TKey, Task<TValue>> valueFactory)
    {
        while (true)
        {
            if (dictionary!.TryGetValue(key, out var pending))
            {
                return await pending;
            }

            // The placeholder task is stored before the factory runs, so concurrent callers all
            // await this one task.
            var tcs = new TaskCompletionSource<TValue>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (!dictionary.TryAdd(key, tcs.Task))
                continue;

            try
            {
                var value = await valueFactory(key);
                tcs.TrySetResult(value);

                return await tcs.Task;
            }
            catch (Exception e)
            {
                // Waiters receive the same exception, and removing the key lets the next call run
                // the factory again.
                tcs.SetException(e);

                dictionary.TryRemove(key, out _);
                throw;
            }
        }
    }
}
