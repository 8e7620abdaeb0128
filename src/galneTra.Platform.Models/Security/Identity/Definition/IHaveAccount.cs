/*
 * Exposes a settable account key that System.Text.Json skips when it serializes or deserializes.
 */
using System.Text.Json.Serialization;


namespace galneTra.Platform.Models.Security.Identity.Definition;
public interface IHaveAccount<TKey>
{
    [JsonIgnore]
    TKey AccountId { get; set; }
}
