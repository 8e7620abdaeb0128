/*
 * Maps the bot-check service's verification reply and derives a pass flag from it.
 */
using System;
using System.Text.Json.Serialization;

namespace galneTra.Platform.ViewModels.Portal;

/// <summary>
/// https://developers.google.com/recaptcha/docs/verify
/// </summary>
public record CaptchaResult
{
    /// <summary>
    /// Needs both Success and Score strictly above 0.5: a successful reply scoring 0.5 fails, one
    /// scoring 0.7 passes.
    /// </summary>
    public bool IsSuccess => Success && Score > 0.5;

    [JsonPropertyName("error-codes")]
    public string[] ErrorCodes { get; set; }

    public DateTime ChallengeTs { get; set; }

    public float Score { get; set; }

    [JsonPropertyName("success")]
    public bool Success { get; set; }

    public string Hostname { get; set; }
}
