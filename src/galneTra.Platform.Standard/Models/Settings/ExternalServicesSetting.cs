/*
 * Setting-attributed record with an optional IpStack key and a token lifespan that, being
 * non-nullable, defaults to TimeSpan.Zero when unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography.X509Certificates;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record ExternalServicesSetting
{
	public string? IpStackKey { get; set; }

	public TimeSpan TokenLifeSpan { get; set; }
}
