/*
 * Holds the sender address and the options for three email providers. Emailing counts as enabled
 * when at least one provider is enabled.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record EmailingSetting : ICanBeEnabled
{
	/// <summary>
	/// The null-conditional checks make a provider that was set to null count as disabled instead
	/// of throwing.
	/// </summary>
	public bool                    IsEnabled          => SendGrid?.IsEnabled == true || Infobip?.IsEnabled == true || AzureCommunication?.IsEnabled == true;
	public string?                 From               { get; set; }
	public SendGridSetting         SendGrid           { get; set; } = new();
	public InfobipSetting          Infobip            { get; set; } = new();
	public AzureCommunicationSetting AzureCommunication { get; set; } = new();
} // EmailingSetting
