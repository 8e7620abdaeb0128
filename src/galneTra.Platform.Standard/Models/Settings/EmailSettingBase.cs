/*
 * Base record for email provider settings with a sender address, a key and a secret.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;
using Newtonsoft.Json;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

public abstract record EmailSettingBase : IHaveKeySecret, ICanBeEnabled
{
	/// <summary>
	/// Enabled depends only on Secret passing NotEmpty; From and Key are not checked, and derived
	/// records may override this.
	/// </summary>
	public virtual bool IsEnabled => Secret.NotEmpty();

	public string? From { get; set; }

	public string? Key { get; set; }

	public string? Secret { get; set; }
}
