namespace galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using System.Text.Json.Serialization;

/// <summary>
/// Use when CorrelationId will be client inputable
/// </summary>
public interface IHaveCorrelation<TId>
{
    /// <summary>
    /// Settable, unlike the other key interfaces, because the client supplies it.
    /// </summary>
    TId CorrelationId { get; set; }
}
