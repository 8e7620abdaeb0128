/*
 * Builds and sends one HTTP call at a time over a shared HttpClient through a fluent API. The
 * With, To, During and paging methods only store state on the instance: escaped query pairs, path
 * segments, pending headers, a body and a cancellation source. A send method records its
 * callerMemberName as the action. ComposeMessage then reads Uri to turn the base address,
 * controller, action, segments and query pairs into a URL, and attaches content and headers. The
 * response goes to EnsureSuccess with the serializer options, the token and the throw flag.
 * Nothing is cleared after a send, so stored pairs, headers and segments carry over to later calls
 * on the same instance.
 */
using System.Globalization;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Humanizer;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Http {
    public partial class HttpRequestContext {
        /// <summary>
        /// The complete string path of invokeable uri
        /// </summary>
        public Uri Uri {
            // Every read recomputes the URL and also rewrites _actionName in place: snake-cased,
            // lower-cased, with a trailing "_async" removed. This lets the send methods pass their
            // caller member name straight in.
            get {
                _actionName = _actionName?.ToSnakeCase().ToLower().RemoveSuffix("_async");

                var baseUrl = _httpClient.BaseAddress;
                // An absolute URL given as the first To segment replaces the client's BaseAddress
                // and is taken out of _paths so it is not appended again as a segment. The removal
                // is permanent, so a later read of Uri falls back to BaseAddress. A relative first
                // segment stays in place.
                if (_paths.Count > 0 && Uri.TryCreate(_paths.First(), UriKind.Absolute, out var newBaseUri)) {
                    _paths.RemoveAt(0);
                    baseUrl = newBaseUri;
                }

                // The default shape is base path + controller + "/" + action + the "/"-joined
                // segments, with doubled slashes collapsed. Example: base path "/api/", controller
                // "school", action "get_by_name" and segments ["a","b"] give
                // "/api/school/get_by_name/a/b". A null BaseAddress with no absolute first segment
                // throws here.
                var urlBuilder = new UriBuilder(baseUrl ?? throw new ArgumentNullException(nameof(_httpClient.BaseAddress))) {
                    Path = _paths.Aggregate($"{baseUrl.AbsolutePath + _controllerName + "/" + _actionName}", (string current, string path) => current + "/" + path).ReplaceAll("//", "/")
                };
                // Actions in _prefixes leave the action segment out: action "get" with segments
                // ["7"] yields "/api/school/7". This branch does not collapse "//". The two name
                // arrays share no entry, so at most one of these branches rewrites the path.
                if (_prefixes.Contains(_actionName)) {
                    urlBuilder.Path = _paths.Aggregate($"{baseUrl.AbsolutePath + _controllerName}", (string current, string path) => current + "/" + path);
                }
                // List-style actions address the pluralized controller, and an "s" is appended
                // whenever Humanizer's plural does not already end in one. Example: "school"
                // becomes "schools", and action "search" with no segments gives "/api/schools".
                if (_listPrefixes.Contains(_actionName)) {
                    urlBuilder.Path = baseUrl.AbsolutePath + _controllerName.Pluralize();
                    if (!urlBuilder.Path.EndsWith("s", StringComparison.InvariantCulture)) {
                        urlBuilder.Path += "s";
                    }
                    urlBuilder.Path = _paths.Aggregate(urlBuilder.Path, (string current, string path) => current + "/" + path);
                }
                // A trailing slash is trimmed, for example when an empty action leaves the default
                // shape ending in "school/".
                urlBuilder.Path = urlBuilder.Path.RemoveSuffix("/");
                // Pairs from WithQuery are already escaped and are joined as they are. The base
                // address's own query, including its "?", comes first, and "&" is inserted only
                // when that query has content past the "?" and there are pairs to add. Base "?v=2"
                // with pair a=1 gives "?v=2&a=1". With no base query the result is "a=1", and
                // UriBuilder supplies the "?".
                urlBuilder.Query = baseUrl.Query + (baseUrl.Query.Length > 1 && _params.Count > 0 ? "&" : string.Empty) + string.Join("&", _params.Select(e => e.Key + "=" + e.Value));
                return urlBuilder.Uri;
            }
        }
        /// <summary>
        /// Adds one escaped query pair; a null value adds nothing, and a dotted caller expression
        /// keeps only its last member, so e.SchoolId is sent as SchoolId.
        /// </summary>
        public HttpRequestContext WithQuery(string name, object? value) {
            // A null value adds no pair, which is how the nullable With overloads and During skip
            // unset values.
            if (value is null) return this;
            // Case order matters: DateTimeOffset is itself IFormattable, so it must be matched
            // first to get its Iso() text. A bool becomes lowercase "true" or "false", and an enum
            // uses Enum.ToString(). Other formattable values such as numbers use the invariant
            // culture, so 1.5 is sent as "1.5" under any current culture.
            var text = value switch {
                DateTimeOffset d => d.Iso(),
                bool b => b ? "true" : "false",
                Enum e => e.ToString(),
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString()
            };
            // With no dot, LastIndexOf returns -1 and the slice starts at 0, keeping the whole
            // name. Both name and text are percent-escaped here, and the Uri getter joins them
            // without escaping again.
            _params.Add((Uri.EscapeDataString(name[(name.LastIndexOf('.') + 1)..]), Uri.EscapeDataString(text ?? string.Empty)));
            return this;
        }
        public HttpRequestContext WithControllerName(string name) {
            // Replaces the controller segment for every URL this context builds afterwards.
            _controllerName = name;
            return this;
        }
        public HttpRequestContext WithActionName(string? action = null) {
            // Each send method overwrites _actionName with its callerMemberName argument before
            // composing. A value set here therefore reaches the URL only through a direct read of
            // Uri or through DownloadAsync(Id?), neither of which sets it. Null is stored as
            // empty, which gives a path with no action segment.
            _actionName = action ?? string.Empty;
            return this;
        }
        public HttpRequestContext WithBearerToken(string token) {
            // Stored as a pending "Authorization: Bearer <token>" pair that only ComposeMessage
            // attaches. Calling this twice adds two Authorization entries.
            _headers.Add(("Authorization", new AuthenticationHeaderValue("Bearer", token).ToString()));
            return this;
        }
        public HttpRequestContext WithHeader(string name, string value) {
            // Pairs are kept in call order and duplicates are not merged. ComposeMessage decides
            // whether each one goes on the request or on its content.
            _headers.Add((name, value));
            return this;
        }
        public HttpRequestContext WithBody(object @object) {
            // The serialized content is reused by every later send that composes a message without
            // its own body entity; a bodyEntity passed to a send method replaces it for that
            // request. This method and WithFormFields share one slot, so the last call wins.
            _httpContent = JsonContent.Create(@object, options: _jsonSerializerOptions);
            return this;
        }
        public HttpRequestContext WithFormFields(params (string Key, string Value)[] data) {
            // Form-urlencoded content carries its own Content-Type. A Content-Type set through
            // WithHeader replaces it when the message is composed.
            _httpContent = new FormUrlEncodedContent(data.Select(e => new KeyValuePair<string, string>(e.Key, e.Value)));
            return this;
        }
        public HttpRequestContext WithUrlencodedContentType() {
            // This is only a pending header, and it is dropped for a GET or DELETE that has no
            // content to carry it.
            WithHeader("Content-Type", "application/x-www-form-urlencoded");
            return this;
        }
        /// <summary>
        /// Adds JSON Patch media type header to specify that the request body contains JSON Patch operations.
        /// </summary>
        public HttpRequestContext WithJsonPatchContentType() {
            // The PatchAsync overloads that take a document replace the content after composing,
            // so this header does not reach their requests.
            WithHeader("Content-Type", _jsonPatchMediaType);
            return this;
        }
        public HttpRequestContext WithJsonContentType() {
            WithHeader("Content-Type", "application/json");
            return this;
        }
        public HttpRequestContext WithNdJsonContentType() {
            // This sets the request body type. The Accept header for streamed responses is added
            // separately by Enumerate.
            WithHeader("Content-Type", _ndjsonMediaType);
            return this;
        }
        public HttpRequestContext With(IProgress<UploadProgress> progress) {
            // Both UploadAsync overloads hand this sink to ProgressableStreamContent; it may
            // remain null.
            _progress = progress;
            return this;
        }
        public HttpRequestContext With<T>(string param, T[] list) {
            // A null or empty array adds nothing. Otherwise each element becomes its own
            // param=value pair in array order, and WithQuery skips null elements. Example:
            // With("ids", new[] { 1, 2 }) adds ids=1&ids=2.
            if (list == null || list.Length == 0) return this;

            foreach (T element in list) WithQuery(param, element);
            return this;
        }
        public HttpRequestContext With(SearchFilter searchFilter) {
            // FileFormat values are kept out of the query; the format is sent as an Accept header
            // instead. Array values expand into one repeated key per element. Keys go in snake_case, the
            // names the server's filter properties bind from (FromQueryCase).
            foreach (var (Key, Value) in searchFilter.Filters.Except(new Func<(string Key, object Value), bool>(e => e.Value is FileFormat))) {
                if (Value is Array values) {
                    foreach (object e in values) WithQuery(Key.ToSnakeCase(), e);
                }
                else WithQuery(Key.ToSnakeCase(), Value);
            }
            // Only the entry named "Format" decides the Accept header, and only when its value is
            // a FileFormat. Other FileFormat-valued entries are still left out of the query.
            var (_, format) = searchFilter.Filters.FirstOrDefault(e => e.Name == "Format");
            if (format is FileFormat f) {
                WithHeader("Accept", f.GetMediaType());
            }
            return this;
        }
        public HttpRequestContext With(Action<SearchFilter>[] searchFilterFuncs) {
            // A fresh filter is built. Null actions are skipped and the rest run in array order
            // against that same instance.
            var result = new SearchFilter();
            foreach (var filter in searchFilterFuncs) filter?.Invoke(result);
            return With(result);
        }
        public HttpRequestContext With<TSearchFilter>(TSearchFilter searchFilter, Action<TSearchFilter> filterAction) where TSearchFilter : SearchFilter, new() {
            // filterAction mutates the caller's filter instance in place before its entries are
            // turned into query pairs.
            filterAction(searchFilter);
            return With((SearchFilter) searchFilter);
        }
        public HttpRequestContext With(string value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            // CallerArgumentExpression fills name with the caller's source text, so
            // With(request.Name) sends the key "Name". Passing name explicitly sets the key
            // directly.
            return WithQuery(name!, value);
        }
        public HttpRequestContext With(Id? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            return WithQuery(name!, value);
        }
        public HttpRequestContext With(Id value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            return WithQuery(name!, value);
        }
        public HttpRequestContext With(int? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            // int.ToString() turns the value into a string before WithQuery, so it does not go
            // through the invariant-culture branch there. Null still adds nothing.
            return WithQuery(name!, value?.ToString());
        }
        public HttpRequestContext With(bool? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            // bool.ToString() runs first, so this overload sends "True" or "False". A bool given
            // straight to WithQuery is sent as "true" or "false".
            return WithQuery(name!, value?.ToString());
        }
        public HttpRequestContext With(DateTimeOffset? value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            // DateTimeOffset.MinValue counts as unset, like null, and adds no pair.
            if (value != null && value != DateTimeOffset.MinValue) WithQuery(name!, value.Value.Iso());
            return this;
        }
        public HttpRequestContext With(Enum value, [CallerArgumentExpression(nameof(value))] string? name = null) {
            return WithQuery(name!, value);
        }
        public HttpRequestContext WithPaging(int? skip, int? take) {
            // Null and zero add nothing, and a take of 30 is also left off. Example: WithPaging(0,
            // 30) adds no pairs, while WithPaging(20, 50) adds skip=20&take=50. The ints reach
            // WithQuery boxed, so they use the invariant-culture branch.
            if (skip != null && skip != 0) WithQuery("skip", skip);
            if (take != null && take != 0 && take != 30) WithQuery("take", take);
            return this;
        }
        /// <summary>
        /// Specify records during an interval
        /// </summary>
        public HttpRequestContext During(DateTimeOffset? startOn, DateTimeOffset? endsOn) {
            // The keys are passed explicitly, so they are "startOn" and "endsOn" rather than
            // caller expressions. A null or MinValue bound is left off.
            return With(startOn, "startOn").With(endsOn, "endsOn");
        }
        /// <summary>
        /// Specify records during an interval
        /// </summary>
        public HttpRequestContext During(DateTimeOffset? startOn, DateTimeOffset? endsOn, TimeOnly? startAt, TimeOnly? endsAt, TimeInterval? freq, int? interval, int? count) {
            During(startOn, endsOn);
            // Nullable values arrive boxed, so WithQuery skips a null time, interval or count.
            // TimeOnly values go through the invariant IFormattable branch.
            WithQuery("startAt", startAt);
            WithQuery("endsAt", endsAt);
            // A freq of Once is treated like null and is not sent.
            if (freq != null && freq != TimeInterval.Once) WithQuery("freq", freq);
            WithQuery("interval", interval);
            WithQuery("count", count);
            return this;
        }
        /// <summary>
        /// Specify records during an interval
        /// </summary>
        public HttpRequestContext During(DateTimeOffset? startOn, DateTimeOffset? endsOn, TimeInterval span) {
            During(startOn, endsOn);
            // span is not nullable, so it is always sent, as its enum text.
            WithQuery("span", span);
            return this;
        }
        /// <summary>
        /// Use to specify endpoint path
        /// </summary>
        public HttpRequestContext To(params object[] values) {
#pragma warning disable S4158 // Empty collections should not be accessed or iterated
            // Any empty Id among the values throws ArgumentNullException before any segment is
            // added, so a partial set of segments is never recorded.
            foreach (var value in values) {
                if (value is Id id) {
                    if (id.IsEmpty) throw new ArgumentNullException(nameof(value));
                }
            }
#pragma warning restore S4158 // Empty collections should not be accessed or iterated
            // Segments are appended after those from earlier To calls. DateTimeOffset uses Iso()
            // and Id its string conversion. Null becomes an empty segment, and only the default
            // path shape collapses the resulting "//". One leading "/" is stripped, so To("/a", 5)
            // adds "a" and "5".
            _paths.AddRange(values.Select(e => e switch {
                DateTimeOffset d => d.Iso(),
                Id i => (string) i,
                null => string.Empty,
                _ => e.ToString()!,
            }).Select(v => v?.StartsWith("/") == true ? v[1..] : v)!);
            return this;
        }
        public HttpRequestContext WithTimeout(TimeSpan timeout) {
            // A zero timeout leaves the current source alone. Otherwise the previous
            // _cancellation, including one linked by With(CancellationToken), is disposed and
            // replaced, and the timer starts now. Whichever of the two calls comes last decides
            // the token.
            if (timeout != default && timeout != TimeSpan.Zero) {
                _cancellation?.Dispose();
                _cancellation = new CancellationTokenSource(timeout);
            }
            return this;
        }
        public HttpRequestContext With(CancellationToken? token) {
            // A missing or None token keeps the current source. Otherwise _cancellation is
            // replaced without being disposed. Because CancellationToken prefers _cancellation,
            // the constructor's default timeout then no longer applies, and only the caller's
            // token can cancel.
            if (token == null || token == CancellationToken.None) return this;

            _cancellation = token.Value.CanBeCanceled ? CancellationTokenSource.CreateLinkedTokenSource(token.Value) : null;
            return this;
        }
        public HttpRequestContext NoThrow(bool noThrow = false) {
            // The argument is stored as the flag passed as EnsureSuccess's last argument.
            // NoThrow() stores false and NoThrow(true) stores true; the field starts as true.
            _throw = noThrow;
            return this;
        }
        public async Task<string> GetStringAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            // The token is read once, so the same token covers both sending and EnsureSuccess.
            // ResponseHeadersRead returns as soon as headers arrive, and the body is read
            // afterwards under that token.
            var token = CancellationToken;
            return await _httpClient.SendAsync(ComposeMessage(HttpMethod.Get), HttpCompletionOption.ResponseHeadersRead, token).EnsureSuccess<string>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<T?> GetAsync<T>([CallerMemberName] string? callerMemberName = null, string? controllerName = null) {
            _actionName = callerMemberName;
            // A controllerName argument is written back to the field, so it overrides the
            // controller for this call and every later call on the context.
            _controllerName = controllerName ?? _controllerName;
            var token = CancellationToken;
            return await _httpClient.SendAsync(ComposeMessage(HttpMethod.Get), HttpCompletionOption.ResponseHeadersRead, token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task GetAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Get), HttpCompletionOption.ResponseHeadersRead, token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        /// <summary>
        /// Enumerate streamed <see cref="NewLineDelimitedJsonContent"/>.
        /// Throws <see cref="Error"/> if the line cannot be parsed as <typeparamref name="T"/>.
        /// </summary>
        public async IAsyncEnumerable<T?> EnumerateAsync<T>([CallerMemberName] string? callerMemberName = null) {
            // Because this is an async iterator, its body runs only when the caller starts
            // enumerating. The action name, URL and token are therefore taken at that moment
            // rather than at the call.
            _actionName = callerMemberName;
            var httpRequestMessage = ComposeMessage(HttpMethod.Get);
            await foreach (var it in Enumerate<T>(httpRequestMessage, CancellationToken)) yield return it;
        }
        /// <summary>
        /// Enumerate streamed <see cref="NewLineDelimitedJsonContent"/>.
        /// Throws <see cref="Error"/> if the line cannot be parsed as <typeparamref name="T"/>.
        /// </summary>
        private async IAsyncEnumerable<T?> Enumerate<T>(HttpRequestMessage httpRequestMessage, [EnumeratorCancellation] CancellationToken token) {
            // The ndjson Accept value is added on top of any Accept header from the header list,
            // such as one from a search filter's Format.
            httpRequestMessage.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue(_ndjsonMediaType));
            // ResponseHeadersRead lets lines be read while the server is still writing. The
            // response is disposed when the enumeration finishes or its enumerator is disposed.
            using var httpResponse = await _httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            await httpResponse.EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
            // Content of any other media type throws Error. A 204 No Content is the exception: its
            // empty body ends the enumeration on the first read without yielding.
            if ((httpResponse.Content.Headers.ContentType?.MediaType?.Equals(_ndjsonMediaType, StringComparison.OrdinalIgnoreCase) != true) && httpResponse.StatusCode != HttpStatusCode.NoContent) throw new Error(string.Format(Lang.Content_streaming_can_only_read__0__media_type_, _ndjsonMediaType));

            await using var contentStream = await httpResponse.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
            // BOM detection is off and the reader leaves the stream open. The stream is disposed
            // by its own await using, after the reader.
            using var contentStreamReader = new StreamReader(contentStream, Encoding.UTF8, false, 512, true);
            while (true) {
                // ReadLineAsync returns null only at end of stream, which ends the sequence. Every
                // other line must hold one complete JSON value, and an empty line fails to parse.
                var lineFromContentStream = await contentStreamReader.ReadLineAsync(token).ConfigureAwait(false);
                if (lineFromContentStream == null) yield break;
                T? item;
                // The value is assigned inside the try and yielded after it because C# does not
                // allow yield return in a try block that has a catch clause. A failure is wrapped
                // in Error, which names the media type and T and keeps the original exception as
                // inner.
                try {
                    item = System.Text.Json.JsonSerializer.Deserialize<T>(lineFromContentStream, _jsonSerializerOptions);
                }
                catch (Exception exception) {
                    var content = await contentStreamReader.ReadToEndAsync(token);
                    throw new Error(string.Format(Lang.Error_deserializing__0__into__1__, _ndjsonMediaType, typeof(T).Name), exception);
                }
                yield return item;
            }
        }
        public async Task<T?> PostAsync<T>(object entity, [CallerMemberName] string? callerMemberName = null) {
            // This entity is serialized with the System.Text.Json options and replaces any
            // WithBody or WithFormFields content for this request. Without ResponseHeadersRead,
            // the whole response is buffered before EnsureSuccess sees it.
            _actionName = callerMemberName;
            var token = CancellationToken;
            var httpRequestMessage = ComposeMessage(HttpMethod.Post, entity);
            return await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        /// <summary>
        /// Post entity and enumerate response's streamed <see cref="NewLineDelimitedJsonContent"/>.
        /// Throws <see cref="Error"/> if the line cannot be parsed as <typeparamref name="T"/>.
        /// </summary>
        public async IAsyncEnumerable<T?> PostAndEnumerateAsync<T>(object entity, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            // As in EnumerateAsync, the message is composed only on first enumeration.
            var httpRequestMessage = ComposeMessage(HttpMethod.Post, entity);
            await foreach (var it in Enumerate<T>(httpRequestMessage, CancellationToken)) yield return it;
        }
        public async Task<T?> PostAsync<T>([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            // With no entity, ComposeMessage uses content from WithBody or WithFormFields. If
            // there is none, it sends an empty string body, since POST always gets content.
            var httpRequestMessage = ComposeMessage(HttpMethod.Post);
            return await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PostAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Post), token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PostAsync<T>(T entity, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            // When T is inferred from the argument, as in PostAsync(entity), this overload is
            // chosen and no result is returned. The overload returning T needs T written out.
            var httpRequestMessage = ComposeMessage(HttpMethod.Post, entity);
            await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<T?> PutAsync<T>(object entity, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            // PUT always carries content; the entity replaces any stored body for this request.
            return await _httpClient.SendAsync(ComposeMessage(HttpMethod.Put, entity), token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PutAsync<T>(T entity, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Put, entity), token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<T?> PutAsync<T>([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            return await _httpClient.SendAsync(ComposeMessage(HttpMethod.Put), token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PutAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Put), token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PatchAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            // Like POST and PUT, PATCH gets an empty body when nothing was stored.
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Patch), token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<T?> PatchAsync<T>([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            return await _httpClient.SendAsync(ComposeMessage(HttpMethod.Patch), token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<T?> PatchAsync<T>(IJsonPatchDocument jsonPatchDocument, [CallerMemberName] string? callerMemberName = null) {
            // A null or operation-free document returns default(T) without sending a request and
            // without touching _actionName.
            if (jsonPatchDocument is null || !jsonPatchDocument.GetOperations().Any()) return await Task.FromResult(default(T));
            _actionName = callerMemberName;
            var token = CancellationToken;
            // This overload serializes with the Newtonsoft settings, while the non-generic
            // overload below uses Differ with the System.Text.Json options. Both format the paths
            // with the System.Text.Json naming policy, so a document built from the form's
            // property names reaches the server's names.
            var patch = Newtonsoft.Json.Linq.JArray.Parse(JsonConvert.SerializeObject(jsonPatchDocument, _serializer));
            // The whole path string, slashes included, goes through ConvertName in one call. With
            // no naming policy the path is kept as it is.
            foreach (var operation in patch) operation["path"] = _jsonSerializerOptions.PropertyNamingPolicy?.ConvertName((string)operation["path"]!) ?? operation["path"];
            var serializedPatch = patch.ToString(Formatting.None);
            // Content is replaced after ComposeMessage, so any stored body is discarded, along
            // with any Content-Type from the header list that landed on it. The json-patch media
            // type comes from this StringContent.
            var httpRequestMessage = ComposeMessage(HttpMethod.Patch);
            httpRequestMessage.Content = new StringContent(serializedPatch, Encoding.UTF8, new MediaTypeHeaderValue(_jsonPatchMediaType));
            return await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess<T>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task PatchAsync(IJsonPatchDocument jsonPatchDocument, [CallerMemberName] string? callerMemberName = null) {
            // A null or empty document sends nothing, the same as the generic overload.
            if (jsonPatchDocument is null || !jsonPatchDocument.GetOperations().Any()) return;

            _actionName = callerMemberName;
            var serializedPatch = new Differ<string>(_jsonSerializerOptions, Lang.Culture).Serialize(jsonPatchDocument);
            var token = CancellationToken;
            var httpRequestMessage = ComposeMessage(HttpMethod.Patch);
            httpRequestMessage.Content = new StringContent(serializedPatch, Encoding.UTF8, new MediaTypeHeaderValue(_jsonPatchMediaType));
            await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<Stream> StreamAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            var httpRequestMessage = ComposeMessage(HttpMethod.Get);
            // The response is not disposed here. Its content stream is returned after the success
            // check, and the caller reads and disposes it.
            var response = await _httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            await response.EnsureSuccess(_jsonSerializerOptions, token, _throw);
            return await response.Content.ReadAsStreamAsync(token).ConfigureAwait(false);
        }
        public async Task<Id> UploadAsync(Uri fileUri, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            using var content = new MultipartFormDataContent();
            // The local file behind fileUri is opened for reading, so a missing file throws before
            // any request is sent.
            await using var fileStream = File.OpenRead(fileUri.LocalPath);
            // All three using declarations end only after the awaited send, so the file stays open
            // for the whole upload.
            using var fileContent = new ProgressableStreamContent(fileStream, _progress);
            content.Add(fileContent, "file", Path.GetFileName(fileUri.LocalPath));
            // Content is assigned after ComposeMessage, so stored bodies and any header-list
            // Content-Type go onto the discarded content. The multipart content keeps its own
            // multipart/form-data type with its boundary.
            var httpRequestMessage = ComposeMessage(HttpMethod.Post);
            httpRequestMessage.Content = content;
            return await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess<Id>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<Id> UploadAsync(Stream fileStream, string? fileName, [CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            // The stream is rewound before the length check, so it must be seekable. A zero-length
            // stream throws ArgumentNullException.
            fileStream.Position = 0;
            if (fileStream.Length == 0) throw new ArgumentNullException(nameof(fileStream));
            var token = CancellationToken;
            using MultipartFormDataContent content = new();
            using var fileContent = new ProgressableStreamContent(fileStream, _progress);
            // A null fileName sends the literal text "fileName" as the part's file name.
            content.Add(fileContent, "file", fileName ?? nameof(fileName));
            var httpRequestMessage = ComposeMessage(HttpMethod.Post);
            httpRequestMessage.Content = content;
            return await _httpClient.SendAsync(httpRequestMessage, token).EnsureSuccess<Id>(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        public async Task<byte[]> DownloadAsync(Id? fileId) {
            // A null or empty id returns an empty array without sending a request.
            if (fileId == null || fileId == Id.Empty) return [];
            // The request below goes through HttpClient.GetAsync rather than ComposeMessage, so
            // headers from the header list, such as a bearer token, are not sent. _actionName is
            // not set here either, so the URL uses whatever value it last held.
            var token = CancellationToken;
            // The server's Get(Id id) takes the id as a query value; it stays on this context for
            // later calls on it.
            var response = await _httpClient.GetAsync(With(fileId, "id").Uri, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            await response.EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
            return await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
        }
        public async Task<byte[]> DownloadAsync(Uri uri) {
            // The URI is fetched as given, bypassing the controller, segments and query pairs. A
            // relative URI resolves against the client's BaseAddress, and the header list is not
            // sent.
            if (uri == null) return [];
            var token = CancellationToken;
            var response = await _httpClient.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            await response.EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
            return await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
        }
        public async Task DownloadTo(Uri uri, [CallerMemberName] string? callerMemberName = null) {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            // Here uri is the local destination, not the request URL. An existing file there is
            // deleted before the request, so if the request throws, no file is left at that path.
            if (File.Exists(uri.LocalPath)) uri.Delete();
            _actionName = callerMemberName;
            var token = CancellationToken;
            // The request URL is this context's Uri. Like DownloadAsync, the call bypasses
            // ComposeMessage and the header list.
            var response = await _httpClient.GetAsync(Uri, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
            await response.EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
            await using var fileStream = uri.Write();
            // The body is copied into the file as it streams in, rather than being read into a
            // byte array first.
            await response.Content.CopyToAsync(fileStream, token).ConfigureAwait(false);
        }
        public async Task DeleteAsync([CallerMemberName] string? callerMemberName = null) {
            _actionName = callerMemberName;
            var token = CancellationToken;
            // DELETE gets no empty body; only stored content from WithBody or WithFormFields is
            // sent with it.
            await _httpClient.SendAsync(ComposeMessage(HttpMethod.Delete), token).EnsureSuccess(_jsonSerializerOptions, token, _throw).ConfigureAwait(false);
        }
        /// <summary>
        /// Thirty minutes while a debugger is attached and two minutes otherwise; used only when
        /// the constructor receives no timeout.
        /// </summary>
        private readonly TimeSpan _defaultTimeout = Debugger.IsAttached ? TimeSpan.FromMinutes(30) : TimeSpan.FromMinutes(2);
        internal HttpRequestContext(HttpClient httpClient, string controllerName, JsonSerializerOptions jsonSerializerOptions, JsonSerializerSettings serializer, TimeSpan? defaultTimeout = default) {
            _httpClient = httpClient;
            _controllerName = controllerName;
            _serializer = serializer;
            _jsonSerializerOptions = jsonSerializerOptions ?? new JsonSerializerOptions();
            // The default source starts counting at construction, not at the first send, so every
            // request on this context shares one deadline measured from here. Null options fall
            // back to default System.Text.Json options.
            _defaultCancellation = new CancellationTokenSource(defaultTimeout ?? _defaultTimeout);
        }

        HttpRequestMessage ComposeMessage(HttpMethod method, object? bodyEntity = null) {
            // Reading Uri here applies the action-name rewrite and may consume an absolute first
            // segment.
            var request = new HttpRequestMessage(method, Uri);
            if (_httpContent != null) {
                request.Content = _httpContent;
            }
            // A bodyEntity takes precedence over stored content for this message only; the stored
            // content stays for later calls.
            if (bodyEntity != null) {
                request.Content = JsonContent.Create(bodyEntity, options: _jsonSerializerOptions);
            }
            if (method != HttpMethod.Get && method != HttpMethod.Delete) {
                // Methods other than GET and DELETE always get content, an empty StringContent if
                // nothing else is set.
                request.Content ??= new StringContent(string.Empty);
            }

            // Headers are added in the order they were set; Content-Type goes on the content and is
            // dropped when there is none, and any other header the request rejects throws.
            foreach (var (name, value) in _headers) {
                // Request headers such as Authorization or Accept are added here. The request
                // header collection rejects content headers, so those fall through to the checks
                // below.
                if (request.Headers.TryAddWithoutValidation(name, value)) continue;
                if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase)) {
                    if (request.Content == null) continue;
                    // The content's own type, such as the one from JsonContent or
                    // FormUrlEncodedContent, is removed first so the stored value replaces it
                    // rather than sitting beside it.
                    request.Content.Headers.Remove(name);
                    if (request.Content.Headers.TryAddWithoutValidation(name, value)) continue;
                }
                // Any other rejected header fails while the message is being built, before
                // anything is sent.
                throw new InvalidOperationException("Failed to add header " + name + " with value " + value);
            }
            return request;
        }

        const string _ndjsonMediaType = "application/x-ndjson";
        const string _jsonPatchMediaType = "application/json-patch+json";

        /// <summary>
        /// Created in the constructor and never replaced; used whenever no _cancellation is set.
        /// </summary>
        readonly CancellationTokenSource? _defaultCancellation;
        readonly HttpClient _httpClient;
        readonly JsonSerializerOptions _jsonSerializerOptions;
        readonly JsonSerializerSettings _serializer;

        string? _actionName;
        /// <summary>
        /// Set by WithTimeout or With(CancellationToken); when present it takes precedence over the
        /// default source.
        /// </summary>
        CancellationTokenSource? _cancellation;
        string _controllerName;
        HttpContent? _httpContent;
        /// <summary>
        /// Passed to EnsureSuccess on every send; see NoThrow.
        /// </summary>
        bool _throw = true;
        IProgress<UploadProgress>? _progress;
        readonly List<(string Name, string Value)> _headers = [];
        /// <summary>
        /// Exact action names, compared after the rewrite in Uri, that switch the URL to the
        /// pluralized controller with no action segment.
        /// </summary>
        readonly string[] _listPrefixes = ["all", "query", "get_all", "get_list", "list", "search"];
        /// <summary>
        /// Already-escaped pairs in insertion order; repeated keys are all kept and sent.
        /// </summary>
        readonly List<(string Key, string Value)> _params = [];
        readonly List<string> _paths = []; // Remaining subordinate path(s) [we dont want to misuse this list of paths]
        /// <summary>
        /// Exact action names, compared after the rewrite in Uri, that are dropped from the URL,
        /// leaving the controller followed by the segments.
        /// </summary>
        readonly string[] _prefixes = ["get", "post", "create", "add", "by_id", "insert", "set", "put", "update", "delete", "delete_by_id", "remove", "patch"];

        /// <summary>
        /// Fallback order: the source from WithTimeout or With(CancellationToken), then the
        /// constructor's default deadline, then None.
        /// </summary>
        private CancellationToken CancellationToken => _cancellation?.Token ?? _defaultCancellation?.Token ?? CancellationToken.None;
    }
}
