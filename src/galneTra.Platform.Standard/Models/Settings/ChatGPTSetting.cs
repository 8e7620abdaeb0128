/*
 * Holds settings for a chat-completion client: an optional endpoint, a model name, a sampling
 * temperature and a token cap that all have defaults, and key and secret credentials.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record ChatGPTSetting : IHaveKeySecret
{
	public Uri? Endpoint { get; set; }
	public string Model { get; set; } = "gpt-3.5-turbo";
	public double Temperature { get; set; } = 0.9;
	public int MaxTokens { get; set; } = 150;
	public string? Key { get; set; }
	public string? Secret { get; set; }
} // ChatGPTSetting
