/*
 * Stores two boolean email opt-ins, for newsletters and software updates, on an entity that passes
 * its own type to the generic RootEntity base.
 */
using System;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings.Definition;
using AutoMapper;
using Cronos;
using Microsoft.EntityFrameworkCore;
using Enum = System.Enum;

namespace galneTra.Platform.Standard.Models.Settings;

public class EmailPreference : RootEntity<EmailPreference>
{
	public bool Newsletters { get; set; }
	public bool SoftwareUpdates { get; set; }
}
