/*
 * Target for deserializing an OAuth 2.0 token response, matching its snake_case JSON field names.
 */
using System.Text.Json.Serialization;

namespace galneTra.Platform.Models.Security.Shared
{
    public class Oauth2Token
    {
        [JsonPropertyName("access_token")] public string? AccessToken { get; set; }
        [JsonPropertyName("token_type")] public string? TokenType { get; set; }
        /// <summary>
        /// Not nullable, so a response without expires_in leaves this at 0.
        /// </summary>
        [JsonPropertyName("expires_in")] public int ExpiresIn { get; set; }
        [JsonPropertyName("refresh_token")] public string? RefreshToken { get; set; }
    }
}
