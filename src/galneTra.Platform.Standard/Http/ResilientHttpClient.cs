/*
 * Provides a typed REST client over a shared HttpClient. It maps entity types to snake_cased
 * controller names and turns CRUD, search and patch calls into fluent HttpRequestContext chains.
 * Each call reads the Http property, which builds a fresh context from the HttpClient, the current
 * controller name and both JSON configurations. The chain then adds a target, id, filters or
 * paging and the cancellation token before the verb. The non-generic base holds the shared state
 * and raw verbs; the one-type subclass fixes the entity type and adds id-based calls, and the
 * three-type subclass ties model, create form and update form together through its constraint
 * chain. Patches come from an entity's own diff, from a comparison with an edited copy, or from a
 * document the caller fills in, and the entity is reset only after the patch request returns.
 */
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Polly;
using galneTra.Platform.Standard.Constructs.Algo;
using galneTra.Platform.Standard.Converters;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Text.Json;

namespace galneTra.Platform.Standard.Http
{
    /// <summary>
    /// https://stackoverflow.com/a/55091992
    /// Read https://learn.microsoft.com/en-us/dotnet/fundamentals/networking/http/httpclient-guidelines
    /// </summary>
    public class ResilientHttpClient
    {
        /// <summary>
        /// Newtonsoft serializer used for the deep copy in the PatchAsync overload that takes an
        /// update action. It is built from the static settings, which are initialized before any
        /// instance field, so this declaration order is harmless.
        /// </summary>
        private protected readonly Newtonsoft.Json.JsonSerializer _serializer = Newtonsoft.Json.JsonSerializer.Create(_jsonSerializerSettings);

        /// <summary>
        /// Settings shared by every instance and handed to each request context: snake_case names,
        /// null values left out, reference loops skipped instead of throwing, and dates written in
        /// ISO form.
        /// </summary>
        private protected static readonly Newtonsoft.Json.JsonSerializerSettings _jsonSerializerSettings = new()
        {
            ContractResolver = new WritablePropertiesOnlyResolver
            {
                NamingStrategy = new SnakeCaseNamingStrategy()
            },
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateFormatHandling = DateFormatHandling.IsoDateFormat
        };

        /// <summary>
        /// System.Text.Json options given to each request context and to the diff builders; the
        /// constructor guarantees this is never null.
        /// </summary>
        protected readonly System.Text.Json.JsonSerializerOptions _jsonSerializerOptions;

        /// <summary>
        /// Snake_cased controller segment. It stays null until WithControllerName or WithEntity
        /// sets it, and it is read anew each time Http is accessed.
        /// </summary>
        private protected string _controllerName = null;

        public ResilientHttpClient(HttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions, string controllerName = null)
        {
            HttpClient = httpClient;
            // This changes the timeout on the HttpClient passed in, which affects every other user
            // of that same instance. HttpClient throws if its timeout is set after it has sent its
            // first request, so it is set only while it differs (each typed client comes here
            // again with the shared instance, often after the first request).
            if (HttpClient.Timeout != TimeSpan.FromMinutes(30)) HttpClient.Timeout = TimeSpan.FromMinutes(30);
            // Null options fall back to default System.Text.Json options, so later code never has
            // to check for null.
            _jsonSerializerOptions = jsonSerializerOptions ?? new System.Text.Json.JsonSerializerOptions();
            WithControllerName(controllerName);
        }

        /// <summary>
        /// Exposed so that derived clients can be built on the same HttpClient instance.
        /// </summary>
        public HttpClient HttpClient { get; }

        /// <summary>
        /// A new context is made on every access, so the To and With calls of one request do not
        /// carry into the next. A controller name change affects only contexts made after it.
        /// </summary>
        protected HttpRequestContext Http => new(HttpClient, _controllerName, _jsonSerializerOptions, _jsonSerializerSettings);

        /// <summary>
        /// Builds a JSON Patch by walking only the properties of updatedEntity, so properties found
        /// only in entity produce no operation. Null arguments become empty objects; with a null
        /// entity, every non-empty updated value becomes an add.
        /// </summary>
        protected JsonPatchDocument ToJsonPatchDocument(JObject updatedEntity, JObject entity = null)
        {
            JsonPatchDocument MakePatch(JsonPatchDocument jsonPatchDocument, JObject updatedEntityJson, JObject entityJson, string path)
            {
                foreach (JProperty prop in updatedEntityJson.Properties())
                {
                    switch (prop.Value.Type)
                    {
                        case JTokenType.Object:
                            // Nested objects recurse with the path extended by the property name
                            // and a slash. A missing original becomes an empty object, so every
                            // nested value is compared against nothing.
                            MakePatch(jsonPatchDocument, updatedEntityJson[prop.Name].ToObject<JObject>(), entityJson[prop.Name]?.ToObject<JObject>() ?? new JObject(), $"{path}{prop.Name}/");
                            break;

                        case JTokenType.Array:
                            entityJson.TryGetValue(prop.Name, out JToken jToken);
                            updatedEntityJson.TryGetValue(prop.Name, out JToken updatedToken);
                            var jArray = jToken as JArray ?? new JArray();
                            var updatedArray = updatedToken as JArray ?? new JArray();

                            // Array items are matched by their "Id" field, and items whose Id is
                            // empty by IsEmpty are skipped. Union lists the original items first,
                            // so removals are visited in ascending original index, which the
                            // removed counter below relies on. An Id present in both arrays emits
                            // no operation.
                            var propertyIds = jArray.Union(updatedArray).Select(e => e["Id"]?.ToString()).Where(e => !e.IsEmpty()).Distinct();
                            var removed = 0;
                            foreach (var propertyId in propertyIds)
                            {
                                // With duplicate Ids, FirstOrDefault picks the first match on each
                                // side.
                                var item = jArray.FirstOrDefault(e => e["Id"]?.ToString() == propertyId);
                                var updatedItem = updatedArray.FirstOrDefault(e => e["Id"]?.ToString() == propertyId);
                                if (item == null || updatedItem == null)
                                {
                                    if (item == null)
                                    {
                                        // An item found only in the updated array is appended
                                        // through the "-" end-of-array path segment.
                                        jsonPatchDocument.Add($"{path}{prop.Name}/-".ToSnakeCase(), updatedItem);
                                    }
                                    else if (updatedItem == null)
                                    {
                                        // The index comes from the original array, less the
                                        // removals already emitted before it, since each one
                                        // shifts the later items; e.g. removing Ids at positions 1
                                        // and 3 emits "/items/1" and "/items/2".
                                        jsonPatchDocument.Remove($"{path}{prop.Name}/{jArray.IndexOf(item) - removed++}".ToSnakeCase());
                                    }
                                    else
                                    {
                                        throw new NotSupportedException("Array property update is not supported.");
                                    }
                                }
                            }

                            break;

                        default:
                            entityJson.TryGetValue(prop.Name, out JToken existingValue);
                            updatedEntityJson.TryGetValue(prop.Name, out JToken updatedValue);
                            // Values that compare equal emit nothing. Otherwise the choice depends
                            // on which side is empty by its string form.
                            if (!object.Equals(existingValue, updatedValue))
                            {
                                // For example, existing missing and updated "B" gives an add;
                                // existing "A" and updated empty gives a remove; "A" to "B" gives
                                // a replace on the snake_cased path.
                                if ((existingValue?.ToString()).IsEmpty())
                                {
                                    jsonPatchDocument.Add($"{path}{prop.Name}".ToSnakeCase(), updatedValue);
                                }
                                else if ((updatedValue?.ToString()).IsEmpty())
                                {
                                    jsonPatchDocument.Remove($"{path}{prop.Name}".ToSnakeCase());
                                }
                                else
                                {
                                    jsonPatchDocument.Replace($"{path}{prop.Name}".ToSnakeCase(), updatedValue);
                                }
                            }

                            break;
                    }
                }

                return jsonPatchDocument;
            }

            updatedEntity ??= new();
            entity ??= new();

            return MakePatch(new(), updatedEntity, entity, $"/");
        }

        public ResilientHttpClient WithEntity<TEntity>()
        {
            // The type name becomes the controller; for example, WithEntity<OrderModel>() drops
            // the "Model" suffix and snake_cases "Order".
            return WithControllerName(typeof(TEntity).Name);
        }

        /// <summary>
        /// Changes this instance and returns it for chaining, so every later call through the same
        /// client uses the new name.
        /// </summary>
        public ResilientHttpClient WithControllerName(string controllerName)
        {
            _controllerName = controllerName;
            // Null clears the name and skips the suffix trimming.
            if (_controllerName == null) return this;

            // The suffix checks run in turn on the already trimmed name; for example,
            // "OrderClient" becomes "Order" and "OrderModel" becomes "Order".
            if (_controllerName.EndsWith("Client")) _controllerName = _controllerName[0.._controllerName.LastIndexOf("Client", StringComparison.Ordinal)];
            if (_controllerName.EndsWith("SdkClient")) _controllerName = _controllerName[0.._controllerName.LastIndexOf("SdkClient", StringComparison.Ordinal)];
            if (_controllerName.EndsWith("Model")) _controllerName = _controllerName[0.._controllerName.LastIndexOf("Model", StringComparison.Ordinal)];

            _controllerName = _controllerName.ToSnakeCase();
            return this;
        }

        /// <summary>
        /// Starts a request from a fresh context, targeted at the given route values.
        /// </summary>
        public HttpRequestContext To(params object[] values) => Http.To(values);

        /// <summary>
        /// The Uri-based verbs send to an explicit address and pass the caller's member name on to
        /// the context.
        /// </summary>
        public virtual Task PostAsync(Uri uri, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) =>
            Http
            .To(uri)
            .With(cancellation)
            .PostAsync(callerMemberName);

        /// <summary>
        /// Sends entity as the request body.
        /// </summary>
        public virtual Task PostAsync<TEntity>(Uri uri, TEntity entity, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) =>
            Http
            .To(uri)
            .With(cancellation)
            .PostAsync(entity, callerMemberName);

        /// <summary>
        /// Posts without a body and reads the response as TEntity.
        /// </summary>
        public virtual Task<TEntity> PostAsync<TEntity>(Uri uri, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) =>
            Http
            .To(uri)
            .With(cancellation)
            .PostAsync<TEntity>(callerMemberName);

        public virtual Task<TEntity> GetAsync<TEntity>(Uri uri, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) =>
            Http
            .To(uri)
            .With(cancellation)
            .GetAsync<TEntity>(callerMemberName);

        /// <summary>
        /// Returns the raw response body as a string.
        /// </summary>
        public virtual Task<string> GetAsync(Uri uri, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) =>
            Http
            .To(uri)
            .With(cancellation)
            .GetStringAsync(callerMemberName);

        /// <summary>
        /// The server's Get(Id id) actions take the id as a query value (an Id is not a primitive, so it is not a path segment).
        /// </summary>
        public virtual Task<TEntity> ByIdAsync<TEntity>(Id? id, CancellationToken cancellation = default) =>
            Http
            .With(id)
            .With(cancellation)
            .GetAsync<TEntity>();

        /// <summary>
        /// The filter actions go to the context unchanged, and the results come back as an async
        /// stream of TSearch.
        /// </summary>
        public virtual IAsyncEnumerable<TSearch> SearchAsync<TSearch>(Action<SearchFilter>[] searchFilterFuncs, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null)
        {
            return Http
                .With(searchFilterFuncs)
                .With(cancellation)
                .EnumerateAsync<TSearch>(callerMemberName);
        }
    }

    /// <summary>
    /// Fixes the entity type T on a client that reuses another client's HttpClient. It adds saving,
    /// patching, id and number lookups, and paged search.
    /// </summary>
    public class ResilientHttpClient<T> : ResilientHttpClient
    {
        /// <summary>
        /// The derived client shares the underlying HttpClient; the base constructor finds the 30
        /// minute timeout already set on that shared instance.
        /// </summary>
        public ResilientHttpClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions) : base(httpClient.HttpClient, jsonSerializerOptions)
        {
            // The base constructor ran with no controller name, so the name is set here from T.
            WithEntity<T>();
        }
        public ResilientHttpClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions, string controllerName) : base(httpClient.HttpClient, jsonSerializerOptions)
        {
            // Uses the given name instead of T's; a null name leaves the client without a
            // controller segment.
            WithControllerName(controllerName);
        }

        /// <summary>
        /// An empty Id marks a new entity: it is posted and the server's Id is returned. Otherwise
        /// only its changes are patched, and its own Id is returned.
        /// </summary>
        public virtual async Task<Id> SaveAsync<TEntity>(TEntity entity, CancellationToken cancellation = default) where TEntity : Model
        {
            if (entity.Id.IsEmpty)
            {
                return await AddAsync(entity, cancellation);
            }

            await PatchAsync(entity, cancellation);
            return entity.Id;
        }

        // This works for both single and array of items.
        public virtual Task<Id> AddAsync<TCreateForm>(TCreateForm entity, CancellationToken cancellation = default)
        {
            // Per the comment above, the same call posts a single form or a collection as the body
            // and reads back an Id.
            return Http
                .With(cancellation)
                .PostAsync<Id>(entity);
        }
        /// <summary>
        /// The id is passed through To, unlike ByIdAsync, which passes it through With.
        /// </summary>
        public virtual Task<Id> AddAsync<TCreateForm>(Id id, TCreateForm entity, CancellationToken cancellation = default)
        {
            return Http
                .To(id)
                .With(cancellation)
                .PostAsync<Id>(entity);
        }
        /// <summary>
        /// Same post, but the response is read as TModel.
        /// </summary>
        public virtual Task<TModel> AddAsync<TCreateForm, TModel>(TCreateForm entity, CancellationToken cancellation = default)
        {
            return Http
                .With(cancellation)
                .PostAsync<TModel>(entity);
        }

        /// <summary>
        /// Put sends the whole form, not a diff.
        /// </summary>
        public virtual Task UpdateAsync<TUpdateForm>(TUpdateForm entity, CancellationToken cancellation = default)
        {
            return Http
                .With(cancellation)
                .PutAsync(entity);
        }

        public virtual Task<TModel> UpdateAsync<TUpdateForm, TModel>(TUpdateForm entity, CancellationToken cancellation = default)
        {
            return Http
                .With(cancellation)
                .PutAsync<TModel>(entity);
        }

        public virtual async Task PatchAsync<TUpdateForm>(TUpdateForm entity = null, CancellationToken cancellation = default) where TUpdateForm : Model
        {
            // Sends the entity's own diff, with its Id under the name "id".
            await Http
                .With(entity.Id, "id")
                .With(cancellation)
                .PatchAsync(entity.GetDiff(_jsonSerializerOptions));
            // Reset runs after the await, so a request that throws leaves the entity not reset.
            entity.Reset();
        }

        public virtual async Task PatchAsync<TUpdateForm>(TUpdateForm entity, Action<TUpdateForm> updatedEntityAction, CancellationToken cancellation = default) where TUpdateForm : Model
        {
            // Deep copy by a JSON round trip with the snake_case serializer. The action then edits
            // a separate object, and the original stays the baseline for the Differ. If the round
            // trip yields null, a default instance is used.
            TUpdateForm updatedEntity = JObject.FromObject(entity, _serializer).ToObject<TUpdateForm>(_serializer) ?? Activator.CreateInstance<TUpdateForm>();
            updatedEntityAction(updatedEntity);

            // The Differ compares the original with the edited copy under the current
            // Lang.Culture.
            await Http
                .With(entity.Id, "id")
                .With(cancellation)
                .PatchAsync(new Differ<TUpdateForm>(_jsonSerializerOptions, Lang.Culture).Build(entity, updatedEntity));
            // Reset applies to the original entity, not to the edited copy.
            entity.Reset();
        }

        /// <summary>
        /// The caller writes the operations directly. Here the id goes to With without a name,
        /// while the entity-based overloads name it "id".
        /// </summary>
        public virtual Task PatchAsync<TUpdateForm>(Id id, Action<JsonPatchDocument<TUpdateForm>> patchDocument, CancellationToken cancellation = default) where TUpdateForm : Model
        {
            var jsonPatchDocument = new JsonPatchDocument<TUpdateForm>();
            patchDocument(jsonPatchDocument);
            return Http
                .With(id)
                .With(cancellation)
                .PatchAsync(jsonPatchDocument);
        }

        public virtual Task DeleteByIdAsync(Id? id, CancellationToken cancellation = default) =>
            Http
            .With(id)
            .With(cancellation)
            .DeleteAsync();

        /// <summary>
        /// Same as the base ByIdAsync, with the result type fixed to T.
        /// </summary>
        public virtual Task<T> ByIdAsync(Id? id, CancellationToken cancellation = default) => ByIdAsync<T>(id, cancellation);

        /// <summary>
        /// Same lookup as ByIdAsync, but the id is sent under the name "number".
        /// </summary>
        public virtual Task<T> ByNumberAsync(Id? id, CancellationToken cancellation = default) =>
            Http
            .With(id, "number")
            .With(cancellation)
            .GetAsync<T>();

        public virtual Task<string> NextNumberAsync(CancellationToken cancellation = default) =>
            Http
            .With(cancellation)
            .GetAsync<string>();

        public virtual Task<bool> NumberExistAsync(Id? id, CancellationToken cancellation = default) =>
            Http
            .With(id, "number")
            .With(cancellation)
            .GetAsync<bool>();

        public virtual Task<bool> AnyAsync(CancellationToken cancellation = default) =>
            Http
            .With(cancellation)
            .GetAsync<bool>();

        public virtual Task<bool> AnyAsync(Id? id, CancellationToken cancellation = default) =>
            Http
            .With(id)
            .With(cancellation)
            .GetAsync<bool>();

        /// <summary>
        /// The id is passed through To, and the count comes back as a string.
        /// </summary>
        public virtual Task<string> CountAsync(Id id, CancellationToken cancellation = default) =>
            Http
            .To(id)
            .With(cancellation)
            .GetAsync<string>();

        /// <summary>
        /// The path goes through To, the search text through With, and skip and take through
        /// WithPaging. For example, skip 20 and take 10 describe the third page of ten.
        /// </summary>
        public virtual IAsyncEnumerable<T> SearchAsync(Id path, string search, int skip, int take, CancellationToken cancellation = default)
        {
            return Http
                .To(path)
                .With(search)
                .WithPaging(skip, take)
                .With(cancellation)
                .EnumerateAsync<T>();
        }
    }

    /// <summary>
    /// Ties a model to its create and update forms. The constraint TModel : TCreateForm :
    /// TUpdateForm : Model lets a model be passed wherever either form is expected.
    /// </summary>
    public class ResilientHttpClient<TModel, TCreateForm, TUpdateForm> : ResilientHttpClient<TModel> where TModel : TCreateForm where TCreateForm : TUpdateForm where TUpdateForm : Model
    {
        public ResilientHttpClient(ResilientHttpClient httpClient, System.Text.Json.JsonSerializerOptions jsonSerializerOptions) : base(httpClient, jsonSerializerOptions)
        { }

        public virtual async Task<TModel> SaveAsync(TModel entity, CancellationToken cancellation = default)
        {
            if (entity.Id.IsEmpty)
            {
                // The constraint chain makes both casts hold for any TModel instance.
                return await AddAsync((TCreateForm)(object)entity, cancellation);
            }

            // If the patch response yields null, the local entity is returned instead.
            return await PatchAsync((TUpdateForm)(object)entity, cancellation) ?? entity;
        }

        public virtual Task<TModel> AddAsync(TCreateForm entity, CancellationToken cancellation = default)
        {
            return base.AddAsync<TCreateForm, TModel>(entity, cancellation);
        }

        /// <summary>
        /// Same post, with the response read as TReturn.
        /// </summary>
        public virtual Task<TReturn> AddAsync<TReturn>(TCreateForm entity, CancellationToken cancellation = default)
        {
            return base.AddAsync<TCreateForm, TReturn>(entity, cancellation);
        }

        public virtual Task<TModel> UpdateAsync(TUpdateForm entity, CancellationToken cancellation = default)
        {
            return base.UpdateAsync<TUpdateForm, TModel>(entity, cancellation);
        }

        /// <summary>
        /// Unlike the base overload, this one sends the id under the name "id".
        /// </summary>
        public virtual Task PatchAsync(Id entityId, Action<JsonPatchDocument<TUpdateForm>> patchAction, CancellationToken cancellation = default)
        {
            var jsonPatchDocument = new JsonPatchDocument<TUpdateForm>();
            patchAction(jsonPatchDocument);
            return Http
                .With(entityId, "id")
                .With(cancellation)
                .PatchAsync(jsonPatchDocument);
        }

        /// <summary>
        /// The patch document type need not be a Model, and the caller's member name is passed on
        /// to the context.
        /// </summary>
        public virtual Task PatchFormAsync<TPatchUpdateForm>(Id entityId, Action<JsonPatchDocument<TPatchUpdateForm>> patchAction, CancellationToken cancellation = default, [System.Runtime.CompilerServices.CallerMemberName] string callerMemberName = null) where TPatchUpdateForm : class
        {
            var jsonPatchDocument = new JsonPatchDocument<TPatchUpdateForm>();
            patchAction(jsonPatchDocument);
            return Http
                .With(entityId, "id")
                .With(cancellation)
                .PatchAsync(jsonPatchDocument, callerMemberName);
        }

        /// <summary>
        /// The returned model comes from the server's response, not from the entity. Reset runs
        /// only after that response has been read.
        /// </summary>
        public virtual async Task<TModel> PatchAsync(TUpdateForm entity = null, CancellationToken cancellation = default)
        {
            TModel returnEntity = await Http
                .With(entity.Id, "id")
                .With(cancellation)
                .PatchAsync<TModel>(entity.GetDiff(_jsonSerializerOptions));
            entity.Reset();
            return returnEntity;
        }
    }
}
