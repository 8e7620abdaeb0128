/*
 * Lists external sign-in providers; only Google and Facebook carry lowercase JsonPropertyName
 * attributes.
 */
using System.Text.Json.Serialization;

namespace galneTra.Platform.ViewModels.Security.Accounts.Forms;

public enum IdentityProvider
{
    [JsonPropertyName("google")]
    Google,
    [JsonPropertyName("facebook")]
    Facebook,
    Twitter,
    Microsoft,
    Apple
}
