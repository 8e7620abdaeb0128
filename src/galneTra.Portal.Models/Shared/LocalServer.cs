/*
 * Represents a server hosted at a customer site, stored in the Servers table, with an optional
 * owning account. Its Stocks collection holds the stock records assigned to the server, which the
 * portal mapper scans to find the currently active paid licence and its pricing.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared;

[Table("Servers")]
public class LocalServer : RootEntity<LocalServer>, IHaveName, IHaveNumber, IHaveOwner<long?>
{
	public long? OwnerId { get; set; }

	public string? Name { get; set; }
	public string? Description { get; set; }
	public string? Number { get; set; }
	/// <summary>
	/// Uses System.Runtime.InteropServices.Architecture, so values are processor kinds such as X64
	/// or Arm64.
	/// </summary>
	public Architecture Architecture { get; set; }
	public string? Domain { get; set; }

	[ForeignKey(nameof(OwnerId))]
	public virtual Account Owner { get; set; } = default!;

	public virtual ICollection<Stock> Stocks { get; set; } = new HashSet<Stock>();

	#region Configuration
	public override void Configure(EntityTypeBuilder<LocalServer> builder)
	{
		builder.HasOne(e => e.Owner).WithMany().HasForeignKey(e => e.OwnerId).IsRequired(false);
		// Stock has no navigation back to the server; the link is its LocalServerId key, and it is
		// optional, so stocks may exist without a server.
		builder.HasMany(e => e.Stocks).WithOne().HasForeignKey(nameof(Stock.LocalServerId)).IsRequired(false);
	}
	#endregion
}
