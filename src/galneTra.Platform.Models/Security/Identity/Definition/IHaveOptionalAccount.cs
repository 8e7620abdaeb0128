/*
 * Declares a nullable account id and marks it with JsonIgnore for System.Text.Json.
 */
using System.Text.Json.Serialization;

namespace galneTra.Platform.Models.Security.Identity.Definition;

public interface IHaveOptionalAccount
{
    [JsonIgnore]
    long? AccountId { get; set; }
}
