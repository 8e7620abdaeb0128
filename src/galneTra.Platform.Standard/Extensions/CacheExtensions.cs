/*
 * Empties the cache only when it is the concrete MemoryCache; other IMemoryCache implementations
 * stay untouched.
 */
using Microsoft.Extensions.Caching.Memory;

namespace galneTra.Platform.Standard.Extensions;

public static class CacheExtensions
{
    public static void Clear(this IMemoryCache cache)
    {
        if (cache is MemoryCache memoryCache)
        {
            memoryCache.Clear();
        }
    }
}
