/*
 * Defines JSON shapes for an access-token payload and a user profile, using JsonPropertyName to
 * map snake_case, camelCase and dotted field names. The profile keeps its picture as a raw
 * JsonValue.
 */
using System;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace galneTra.Platform.ViewModels.Security.Socials;

public record TokenModel
{
	[JsonPropertyName("access_token")]
	public string? AccessToken { get; set; }

	/// <summary>
	/// The .expires and .issued values stay as strings, so callers must parse any dates themselves.
	/// ExpiresIn is 0 when absent.
	/// </summary>
	[JsonPropertyName(".expires")]
	public string? ExpiresAt { get; set; }

	[JsonPropertyName("expires_in")]
	public int ExpiresIn { get; set; }

	[JsonPropertyName(".issued")]
	public string? IssuedAt { get; set; }

	[JsonPropertyName("token_type")]
	public string? TokenType { get; set; }

	[JsonPropertyName("userName")]
	public string? Username { get; set; }
};

/// <summary>
/// Each positional parameter is redeclared as an init property that copies the argument, so it can
/// carry its own JSON name.
/// </summary>
public record UserModel(string Email, string Id, string FirstName, string LastName, string GivenName, string FamilyName, string Gender, JsonValue Picture)
{
	[JsonPropertyName("email")]
	public string Email { get; init; } = Email;

	[JsonPropertyName("id")]
	public string Id { get; init; } = Id;

	[JsonPropertyName("first_name")]
	public string FirstName { get; init; } = FirstName;

	[JsonPropertyName("last_name")]
	public string LastName { get; init; } = LastName;

	[JsonPropertyName("given_name")]
	public string GivenName { get; init; } = GivenName;

	[JsonPropertyName("family_name")]
	public string FamilyName { get; init; } = FamilyName;

	[JsonPropertyName("gender")]
	public string Gender { get; init; } = Gender;

	[JsonPropertyName("picture")]
	public JsonValue Picture { get; init; } = Picture;
}

/// <summary>
/// Models a picture nested under Data, whose Url is a System.Uri.
/// </summary>
public record UserInfoPicture(UserInfoPictureData Data);

public record UserInfoPictureData(Uri Url);
