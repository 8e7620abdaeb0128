/*
 * Serializes MVC action results as JSON and trims them to the members named in the request's
 * $select parameter when the matched endpoint carries projection metadata. CanWriteType uses a
 * cached exclusion check to turn away problem-report types, so error bodies go to other
 * formatters. For projected endpoints the projector writes into an in-memory buffer first, and
 * only a finished result within the size cap is copied to the response. A failed projection
 * becomes a 400 problem report or, when the response is not declared as JSON, a full unprojected
 * body.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace galneTra.Platform.Standard.Constructs.Algo;

/// <summary>
/// Problem-report types are left to the default formatters so error bodies are never projected.
/// </summary>
internal static class KnownFrameworkTypes
{
  private static readonly FrozenSet<Type> _excluded = new HashSet<Type>
  {
    typeof(ProblemDetails),
    typeof(ValidationProblemDetails),
    typeof(SerializableError),
  }.ToFrozenSet();

  private static readonly ConcurrentDictionary<Type, bool> _cache = new();

  /// <summary>
  /// Each type's result is cached, and subclasses of an excluded type are excluded too.
  /// </summary>
  public static bool IsExcluded(Type type) => _cache.GetOrAdd(type,
    t => _excluded.Contains(t) || _excluded.Any(e => e.IsAssignableFrom(t)));
}

/// <summary>
/// The constructor adds application/jsonl as the only supported media type and UTF-8 as the only
/// supported encoding.
/// </summary>
public sealed class QueryProjectionOutputFormatter : TextOutputFormatter
{
  public QueryProjectionOutputFormatter(
    IOptions<JsonOptions> jsonOptions,
    IQueryProjector projector,
    ILogger<QueryProjectionOutputFormatter> logger)
  {
    // Serializer settings come from the MVC JSON options, so projected and unprojected output
    // share the same naming policies and converters.
    _options = jsonOptions.Value.JsonSerializerOptions;
    this.projector = projector;
    this.logger = logger;
    SupportedMediaTypes.Add(
      Microsoft.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/jsonl"));
    SupportedEncodings.Add(Encoding.UTF8);
  }

  protected override bool CanWriteType(Type? type)
  {
    // A null type is refused; any other type is accepted unless it is, or derives from, an
    // excluded problem-report type.
    return type is not null && !KnownFrameworkTypes.IsExcluded(type);
  }

  public override async Task WriteResponseBodyAsync(
    OutputFormatterWriteContext context,
    Encoding selectedEncoding)
  {
    var http = context.HttpContext;
    // Endpoints without projection metadata get ordinary serialization of the whole object.
    if (http.GetEndpoint()?.Metadata.GetMetadata<ProjectionMetadata>() is not
        { ResourceType: var resourceType })
    {
      await http.Response.WriteAsync(JsonSerializer.Serialize(context.Object, _options),
        http.RequestAborted);
      return;
    }

    // The projection is buffered fully before sending, so a result larger than 16 MiB can still be
    // turned into a 400 report.
    const int maxBufferSize = 16 * 1024 * 1024;
    // Every write uses this token, and the catch filter lets exceptions propagate once the request
    // is aborted instead of reporting them.
    var ct = http.RequestAborted;
    Stream stream = http.Response.Body;
    await using MemoryStream buffer = new(capacity: 4096);
    await using Utf8JsonWriter jsonWriter = new(buffer);
    try
    {
      // The declared object type is preferred, and the metadata's resource type is used when it is
      // null; a missing $select gives an empty string.
      await projector.WriteProjectedAsync(jsonWriter, context.Object,
        context.ObjectType ?? resourceType, http.Request.Query["$select"].ToString(),
        _options, ct).ConfigureAwait(false);
      await jsonWriter.FlushAsync(ct).ConfigureAwait(false);

      // The size is checked only after the projection is finished and flushed; nothing has reached
      // the response yet, so the status can still be set.
      if (buffer.Length > maxBufferSize)
      {
        http.Response.StatusCode = StatusCodes.Status400BadRequest;
        await WriteBadRequestAsync(stream, "Projection result exceeds maximum buffer size.", ct)
          .ConfigureAwait(false);
        return;
      }
      // Writing leaves the position at the end, so without this rewind the copy would send
      // nothing.
      buffer.Position = 0;
      await buffer.CopyToAsync(stream, ct).ConfigureAwait(false);
    }
    catch (Exception ex) when (!ct.IsCancellationRequested)
    {
      // A problem report is written only when the response is already declared as JSON; otherwise
      // the whole object is sent unprojected.
      if (http.Response.Headers.TryGetValue("Content-Type", out var ctHeader)
          && ctHeader.ToString().Contains("json", StringComparison.OrdinalIgnoreCase) is true)
      {
        // After the response has started the status can no longer change, so the report is written
        // under the status already sent.
        if (!http.Response.HasStarted)
          http.Response.StatusCode = StatusCodes.Status400BadRequest;
        await WriteBadRequestAsync(stream, ex.Message, ct).ConfigureAwait(false);
        logger.LogError(ex, "Projection failed for {Resource}", resourceType);
        return;
      }
      logger.LogWarning(ex, "Projection failed for {Resource}", resourceType);
      await http.Response.WriteAsync(JsonSerializer.Serialize(context.Object, _options), ct)
        .ConfigureAwait(false);
    }
  }

  /// <summary>
  /// The report is written straight to the response stream with default serializer options, not the
  /// application's JSON options.
  /// </summary>
  private static async Task WriteBadRequestAsync(Stream stream, string detail, CancellationToken ct)
  {
    await JsonSerializer.SerializeAsync(stream, new ProblemDetails
    {
      Status = StatusCodes.Status400BadRequest,
      Title = "Invalid $select",
      Detail = detail,
      Extensions = { ["parameter"] = "$select" }
    }, cancellationToken: ct).ConfigureAwait(false);
  }

  private readonly IQueryProjector projector;
  private readonly JsonSerializerOptions _options;
  private readonly ILogger<QueryProjectionOutputFormatter> logger;
}
