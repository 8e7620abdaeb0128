/*
 * Maps a social login provider's token response onto properties through the System.Text.Json
 * property names.
 */
using System.Text.Json.Serialization;

using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Security.Accounts.Socials;

public record TokenModel
{
    //Grant Assess Token
    [JsonPropertyName("access_token")]
    public string? AccessToken { get; set; }
    /// <summary>
    /// The JSON keys begin with a dot, and the expiry and issue times are kept as unparsed strings.
    /// </summary>
    [JsonPropertyName(".expires")]
    public string? ExpiresAt { get; set; }
    /// <summary>
    /// Stays 0 when the key is absent from the JSON.
    /// </summary>
    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }
    [JsonPropertyName(".issued")]
    public string? IssuedAt { get; set; }
    [JsonPropertyName("token_type")]
    public string? TokenType { get; set; }
    [JsonPropertyName("userName")]
    public string? Username { get; set; }
}
