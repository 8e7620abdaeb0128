/*
 * Holds the endpoint, credentials and request tuning for a chat completion service. Key and Secret
 * are exposed through IHaveKeySecret so shared key-handling code can read them.
 */
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System;

namespace galneTra.Platform.Models.Settings
{
    /// <summary>
    /// Provides <see cref="ChatGPTSetting"/>
    /// </summary>
    [Setting]
    public record ChatGPTSetting : IHaveKeySecret
    {
        /// <summary>
        /// Gets the url endpoint.
        /// </summary>
        public Uri Endpoint { get; set; } 

        /// <summary>
        /// Gets the key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets the secret.
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Gets the temperature.
        /// </summary>
        public double Temperature { get; set; }

        /// <summary>
        /// Gets the max tokens.
        /// </summary>
        public int MaxTokens { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChatGPTSetting"/> class.
        /// </summary>
        public ChatGPTSetting()
        {
            // These defaults apply to every new instance, and a loader assigning properties
            // afterwards replaces them. Endpoint, Key and Secret start null.
            Model = "gpt-3.5-turbo";
            Temperature = 0.9;
            // A temperature of 0.9 and a limit of 150 tokens stay in effect until configured
            // otherwise.
            MaxTokens = 150;
        }
    }
}
