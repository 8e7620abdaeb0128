/*
 * Stores one SMS gateway configuration belonging to an account, with its enabled flag, rating,
 * provider kind and credentials.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Portal.Models.Sms;

public class SmsServiceProvider : RootEntity<SmsServiceProvider>, IHaveDescription
{
	public string? Name { get; set; }
	public string? Description { get; set; }

	public bool IsEnabled { get; set; } = default;
	public int Rating { get; set; } = default;
	public SmsProvider Provider { get; set; } = default;
	public string? Key { get; set; }
	public string? Secret { get; set; }

	/// <summary>
	/// AccountId is the key; Account is declared non-null with default! and is expected to be
	/// filled by Entity Framework when loaded.
	/// </summary>
	public long AccountId { get; set; } = default;
	public virtual Account Account { get; set; } = default!;
}
