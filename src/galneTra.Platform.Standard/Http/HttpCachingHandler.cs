/*
 * Caches responses to GET requests in an IMemoryCache as part of an HttpClient handler pipeline,
 * keyed by absolute URI. SendAsync passes other methods straight through, and after a successful
 * POST, PUT, PATCH or DELETE it drops cached entries whose key starts with the request's path. For
 * a GET it returns a fresh entry without locking. Otherwise it takes a per-key SemaphoreSlim,
 * checks again, revalidates a stale entry with If-None-Match and If-Modified-Since, and on a 304
 * serves the stored body with a recomputed expiry. StoreAsync buffers cacheable successes into a
 * CacheEntry, and both its eviction callback and the finally block in SendAsync remove the key's
 * semaphore from _locks.
 */
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Net.Http.Headers;

using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace galneTra.Platform.Standard.Http;

[Localizable(false)]
public sealed class HttpCachingHandler : DelegatingHandler
{
    /// <summary>
    /// Holds CacheEntry objects keyed by absolute URI; each entry is added with a size equal to its
    /// body length in bytes.
    /// </summary>
    private readonly IMemoryCache _cache;
    private readonly ILogger<HttpCachingHandler> _logger;
    /// <summary>
    /// One gate per cache key, created on demand, so concurrent misses for the same URI make a
    /// single upstream call while different URIs proceed in parallel. Its key set is also the list
    /// InvalidateUri scans, so a cached entry can only be invalidated while its key is present
    /// here.
    /// </summary>
    private readonly ConcurrentDictionary<string, SemaphoreSlim> _locks = new();

    public HttpCachingHandler(
        IMemoryCache memoryCache,
        ILogger<HttpCachingHandler>? logger = null
    )
    {
        // A missing logger becomes the no-op logger, so the logging calls below need no null
        // checks.
        _logger = logger ?? NullLogger<HttpCachingHandler>.Instance;
        _cache = memoryCache;
    }

    protected override async Task<HttpResponseMessage> SendAsync(
        HttpRequestMessage request,
        CancellationToken cancellationToken
    )
    {
        // ── 1. Only cache safe, idempotent requests ────────────────────────────
        if (request.Method != HttpMethod.Get)
        {
            // Non-GET requests are never looked up or stored; their response goes back unchanged.
            var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // Only success responses to the four mutating verbs invalidate; a failed write, or any
            // other method, leaves the cache untouched.
            if (response.IsSuccessStatusCode
                && (request.Method == HttpMethod.Post
                    || request.Method == HttpMethod.Put
                    || request.Method == HttpMethod.Patch
                    || request.Method == HttpMethod.Delete))
            {
                InvalidateUri(request.RequestUri);
            }
            return response;
        }

        // Respect explicit no-cache / no-store directive from caller
        CacheControlHeaderValue? requestCc = request.Headers.CacheControl;
        // Either directive in the request skips both lookup and storage for this call.
        if (requestCc?.NoStore == true || requestCc?.NoCache == true)
        {
            _logger.LogDebug("Bypassing cache per request Cache-Control for {Uri}", request.RequestUri);
            return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
        }

        // The key is the absolute URI including the query, so /a?x=1 and /a?x=2 are separate
        // entries; request headers such as Accept are not part of it.
        string cacheKey = BuildCacheKey(request);

        // ── 2. Fast-path: entry is fresh? Return immediately without locking ───
        if (_cache.TryGetValue(cacheKey, out CacheEntry? cached)
            && cached is not null
            && !cached.IsStale)
        {
            _logger.LogDebug("Cache hit (fresh) for {Uri}", cacheKey);
            // Each hit gets a new HttpResponseMessage, so the caller can dispose it while the
            // cached entry stays in place.
            return BuildCachedResponse(request, cached);
        }

        // ── 3. Dedicated per-key lock ──────────────────────────────────────────
        SemaphoreSlim gate = _locks.GetOrAdd(cacheKey, _ => new SemaphoreSlim(1, 1));
        // A cancelled wait throws before the try, so the finally and its Release do not run for a
        // gate that was never acquired.
        await gate.WaitAsync(cancellationToken).ConfigureAwait(false);
        try
        {
            // ── 4. Double-check inside the lock ────────────────────────────────
            if (_cache.TryGetValue(cacheKey, out cached)
                && cached is not null
                && !cached.IsStale)
            {
                _logger.LogDebug("Cache hit (post-lock) for {Uri}", cacheKey);
                return BuildCachedResponse(request, cached);
            }

            // cached still holds what the in-lock TryGetValue found; non-null here means the entry
            // exists but is stale, which includes no-cache entries whose ExpiresAt is MinValue.
            if (cached is not null)
            {
                _logger.LogDebug("Cache entry stale, revalidating {Uri}", cacheKey);
                // This mutates the caller's request message, so the conditional headers stay on it
                // after the call.
                SetConditionalHeaders(request, cached);
            }
            else
            {
                _logger.LogDebug("Cache miss for {Uri}", cacheKey);
            }

            // ── 5. Fetch from upstream ─────────────────────────────────────────
            HttpResponseMessage upstream = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

            // ── 6. 304 → server confirmed our stale copy is still valid ────────
            if (upstream.StatusCode == System.Net.HttpStatusCode.NotModified && cached is not null)
            {
                _logger.LogDebug("304 Not Modified — refreshing entry for {Uri}", cacheKey);
                // A 304 carries no body, so the stored bytes are kept and only the validators and
                // expiry are updated from its headers; the entry is changed in place, so the
                // MemoryCache expiration set in StoreAsync stays as it was.
                cached.RefreshFrom304(upstream);
                // The upstream 304 is disposed because the caller receives a response rebuilt from
                // the entry, with the entry's stored status code.
                upstream.Dispose();
                return BuildCachedResponse(request, cached);
            }

            // ── 7. Cache the new response, respecting cache-control semantics ──
            if (upstream.IsSuccessStatusCode && IsCacheable(request, upstream))
            {
                // StoreAsync swaps upstream.Content for a buffered copy, so the caller can still
                // read the full body after it has been cached.
                await StoreAsync(cacheKey, upstream, cancellationToken).ConfigureAwait(false);
            }

            // Errors, non-cacheable successes, and a 304 with no entry to refresh all reach here
            // and are returned unstored.
            return upstream;
        }
        finally
        {
            // The gate is dropped only when nothing is cached for the key, so misses that were not
            // stored leave no semaphore behind; the key/value overload removes it only while the
            // key still maps to this same gate.
            if (!_cache.TryGetValue(cacheKey, out _))
            {
                _locks.TryRemove(new KeyValuePair<string, SemaphoreSlim>(cacheKey, gate));
            }
            // Waiters that obtained this gate before its removal still acquire it once it is
            // released.
            gate.Release();
        }
    }

    // ── Helpers ────────────────────────────────────────────────────────────────

    private static string BuildCacheKey(HttpRequestMessage request)
    {
        // Every request with a null RequestUri maps to one shared key.
        return request.RequestUri?.AbsoluteUri ?? string.Empty;
    }

    /// <summary>
    /// Any validators the caller set are cleared before the entry's own are added, so a reused
    /// request carries only the stored ETag and Last-Modified.
    /// </summary>
    private static void SetConditionalHeaders(HttpRequestMessage request, CacheEntry entry)
    {
        // ETag  →  If-None-Match: "version-123"
        request.Headers.IfNoneMatch.Clear();
        request.Headers.IfModifiedSince = null;

        if (entry.ETag is not null)
        {
            request.Headers.IfNoneMatch.Add(entry.ETag);
        }

        // Last-Modified  →  If-Modified-Since
        if (entry.LastModified.HasValue)
        {
            request.Headers.IfModifiedSince = entry.LastModified;
        }
    }

    /// <summary>
    /// Decides storage in this order: no-store always refuses; with an Authorization header,
    /// storage needs public, must-revalidate or s-maxage; otherwise at least one of max-age,
    /// s-maxage, no-cache, ETag, Last-Modified or Expires must be present. For example, a 200 with
    /// only an ETag is stored, is stale at once, and is revalidated on the next GET.
    /// </summary>
    private static bool IsCacheable(HttpRequestMessage request, HttpResponseMessage response)
    {
        CacheControlHeaderValue? cc = response.Headers.CacheControl;

        // Server explicitly forbids caching
        if (cc?.NoStore == true)
        {
            return false;
        }

        // Do not cache Authorization requests unless the response is explicitly public
        if (request.Headers.Authorization is not null)
        {
            bool hasCacheDirective = cc?.Public == true
                                  || cc?.MustRevalidate == true
                                  || cc?.SharedMaxAge is not null;

            if (!hasCacheDirective)
            {
                return false;
            }
        }

        // Response must carry at least one expiry signal;
        // otherwise we cannot determine how long it is valid for
        return cc?.MaxAge is not null
            || cc?.SharedMaxAge is not null
            || cc?.NoCache == true  // handled as always-stale
            || response.Headers.ETag is not null
            || response.Content.Headers.LastModified is not null
            || response.Content.Headers.Expires is not null;
    }

    /// <summary>
    /// Reads the whole body into memory, builds the entry and its expiry, replaces the response
    /// content with a buffered copy, then puts the entry in the cache with an eviction callback.
    /// </summary>
    private async Task StoreAsync(
        string cacheKey,
        HttpResponseMessage response,
        CancellationToken cancellationToken
    )
    {
        // Buffer the body ONCE — required for caching
        byte[] body = await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false);

        var entry = new CacheEntry
        {
            Body           = body,
            ContentType    = response.Content.Headers.ContentType,
            StatusCode     = response.StatusCode,
            ETag           = response.Headers.ETag,
            LastModified   = response.Content.Headers.LastModified
        };

        entry.ComputeExpiration(response);

        // Replace the stream so the caller can also read the body
        var originalHeaders = response.Content.Headers;
        // Reading the original content consumed it, so new content over the same bytes is
        // installed and the old content headers are copied across without being parsed again.
        response.Content = new ByteArrayContent(body);
        foreach (var header in originalHeaders)
        {
            response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
        }
        if (entry.ContentType is not null)
        {
            // Setting the typed property after the copy makes the parsed media type replace any
            // copied Content-Type value.
            response.Content.Headers.ContentType = entry.ContentType;
        }

        _logger.LogDebug(
            "Storing {Uri} in cache ({Size:N0} bytes, expires {At:O})",
            cacheKey, body.Length, entry.ExpiresAt
        );

        // The entry size is the body length in bytes, which an IMemoryCache with a SizeLimit
        // requires on every entry.
        var opts = new MemoryCacheEntryOptions()
            .SetSize(body.Length)
            .RegisterPostEvictionCallback(
                (object key, object? _, EvictionReason reason, object? _) =>
                {
                    // Replaced is skipped because Set on an existing key fires this callback for
                    // the old entry, and removing the gate then would drop the one the new entry
                    // still uses.
                    if (key is string k && reason != EvictionReason.Replaced)
                    {
                        _locks.TryRemove(k, out _);
                        _logger.LogDebug("Evicted {Uri} ({Reason})", k, reason);
                    }
                }
            );

        // An entry already past ExpiresAt (no-cache, or no expiry signal, giving MinValue) gets no
        // absolute expiration and stays available for revalidation. Example: max-age=60 with Age
        // 10 gives ExpiresAt of now plus 50s, which becomes the cache expiration.
        if (entry.ExpiresAt > DateTimeOffset.UtcNow)
        {
            opts.SetAbsoluteExpiration(entry.ExpiresAt);
        }

        _cache.Set(cacheKey, entry, opts);
        // Keeps the key in _locks so that InvalidateUri, which scans only _locks keys, can find
        // this entry.
        _locks.GetOrAdd(cacheKey, _ => new SemaphoreSlim(1, 1));
    }

    private void InvalidateUri(Uri? uri)
    {
        if (uri is null)
        {
            return;
        }

        string basePath = uri.GetLeftPart(UriPartial.Path);
        int removed = 0;

        foreach (string key in _locks.Keys)
        {
            if (key.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                // Removing the entry fires the post-eviction callback registered in StoreAsync,
                // which also drops the key's gate; removed counts matched keys whether or not an
                // entry was present.
                _cache.Remove(key);
                removed++;
            }
        }

        if (removed > 0)
        {
            _logger.LogInformation("Invalidated {Count} cache entries for {BasePath}", removed, basePath);
        }
    }

    /// <summary>
    /// Each hit gets a new response built only from the stored status, body, content type, ETag and
    /// Last-Modified; no other upstream headers are reproduced.
    /// </summary>
    private static HttpResponseMessage BuildCachedResponse(HttpRequestMessage request, CacheEntry entry)
    {
        var response = new HttpResponseMessage(entry.StatusCode)
        {
            Content = new ByteArrayContent(entry.Body),
            RequestMessage = request
        };

        if (entry.ContentType is not null)
        {
            response.Content.Headers.ContentType = entry.ContentType;
        }

        if (entry.ETag is not null)
        {
            response.Headers.ETag = entry.ETag;
        }

        if (entry.LastModified.HasValue)
        {
            response.Content.Headers.LastModified = entry.LastModified;
        }

        return response;
    }

    // ── Nested data model ──────────────────────────────────────────────────────

    private sealed class CacheEntry
    {
        public byte[] Body { get; init; } = [];
        public MediaTypeHeaderValue? ContentType { get; init; }
        public System.Net.HttpStatusCode StatusCode { get; init; }
        /// <summary>
        /// ETag and LastModified are settable so that RefreshFrom304 can update them in place.
        /// </summary>
        public EntityTagHeaderValue? ETag { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        /// <summary>
        /// MinValue means the entry is stale; IsStale compares against UtcNow on every read, so
        /// freshness changes without any update.
        /// </summary>
        public DateTimeOffset ExpiresAt { get; private set; } = DateTimeOffset.MinValue;

        public bool IsStale => DateTimeOffset.UtcNow >= ExpiresAt;

        /// <summary>
        /// Precedence runs no-cache first, then s-maxage, then max-age, each reduced by the Age
        /// header, then the absolute Expires, and otherwise stale. Example: s-maxage=300,
        /// max-age=60 and Age=20 give now plus 280s.
        /// </summary>
        public void ComputeExpiration(HttpResponseMessage response)
        {
            CacheControlHeaderValue? cc = response.Headers.CacheControl;
            TimeSpan age = response.Headers.Age ?? TimeSpan.Zero;

            // no-cache   →  always treat as stale (but keep for revalidation)
            if (cc?.NoCache == true)
            {
                ExpiresAt = DateTimeOffset.MinValue;
                return;
            }

            // s-maxage (shared cache) overrides max-age
            if (cc?.SharedMaxAge is TimeSpan sMaxAge)
            {
                ExpiresAt = DateTimeOffset.UtcNow + sMaxAge - age;
                return;
            }

            if (cc?.MaxAge is TimeSpan maxAge)
            {
                ExpiresAt = DateTimeOffset.UtcNow + maxAge - age;
                return;
            }

            // Expires header (legacy fallback)
            if (response.Content.Headers.Expires is DateTimeOffset expires)
            {
                // Expires is used as given, with no Age adjustment.
                ExpiresAt = expires;
                return;
            }

            // No expiry → expire immediately (requires revalidation every time)
            ExpiresAt = DateTimeOffset.MinValue;
        }

        /// <summary>
        /// Keeps the stored body and status. New validators replace the old ones only when the 304
        /// carries them. Expiry is then recomputed from the 304's own headers, so a 304 without
        /// caching directives leaves the entry stale.
        /// </summary>
        public void RefreshFrom304(HttpResponseMessage response304)
        {
            if (response304.Headers.ETag is not null)
            {
                ETag = response304.Headers.ETag;
            }

            if (response304.Content.Headers.LastModified is DateTimeOffset lm)
            {
                LastModified = lm;
            }

            ComputeExpiration(response304);
        }
    }
}
