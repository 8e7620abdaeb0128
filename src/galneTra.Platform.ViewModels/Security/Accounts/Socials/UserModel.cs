using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace galneTra.Platform.ViewModels.Security.Accounts.Socials
{
    /// <summary>
    /// View model for the user info endpoint of a social login provider.
    /// </summary>
    public record UserModel(
        [property: JsonPropertyName("email")] string Email,
        [property: JsonPropertyName("id")] string Id,
        [property: JsonPropertyName("first_name")] string FirstName,
        [property: JsonPropertyName("last_name")] string LastName,
        [property: JsonPropertyName("given_name")] string GivenName,
        [property: JsonPropertyName("family_name")] string FamilyName,
        [property: JsonPropertyName("gender")] string Gender,
        [property: JsonPropertyName("picture")] JsonValue Picture
    );
}
