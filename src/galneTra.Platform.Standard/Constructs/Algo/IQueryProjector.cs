/*
 * Contract for writing a value to a Utf8JsonWriter shaped by a query string. It comes in a form
 * that takes an explicit type and a generic form.
 */
using System.Text.Json;

namespace galneTra.Platform.Standard.Constructs.Algo;

public interface IQueryProjector
{
  /// <summary>
  /// sourceType supplies the type to project, because source may be null or typed only as object.
  /// </summary>
  Task WriteProjectedAsync(Utf8JsonWriter writer,
                           object? source,
                           Type sourceType,
                           string query,
                           JsonSerializerOptions options,
                           CancellationToken cancellationToken = default);

  Task WriteProjectedAsync<T>(Utf8JsonWriter writer,
                              T source,
                              string query,
                              JsonSerializerOptions options,
                              CancellationToken cancellationToken = default);
}
