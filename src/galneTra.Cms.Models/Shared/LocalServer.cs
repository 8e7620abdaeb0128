/*
 * Entity for a school server installed on site, stored in the Servers table, with a name, number,
 * domain, processor architecture and an optional owning account. Its stocks hold the license
 * periods assigned to it. The model mapper reads those stocks to pick the period that is active
 * now.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.InteropServices;

using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

[Table("Servers")]
public class LocalServer :
    RootEntity<LocalServer>,
    IHaveName,
    IHaveNumber,
    IHaveOwner
{
    public long? OwnerId { get; set; } = default!;
    public string Name { get; set; } = default!;
    public string Description { get; set; } = default!;
    public string Number { get; set; } = default!;
    /// <summary>
    /// Uses the System.Runtime.InteropServices Architecture enum for the server's processor type.
    /// </summary>
    public Architecture Architecture { get; set; } = default!;
    public string Domain { get; set; } = default!;

    [ForeignKey(nameof(OwnerId))]
    public virtual Account? Owner { get; set; }

    public override void Configure(EntityTypeBuilder<LocalServer> builder)
    {
        builder.HasOne(e => e.Owner).WithMany()
            .HasForeignKey(e => e.OwnerId)
            .IsRequired(false)
            ;
        // Stocks is not auto-included. Code that needs the active license period must load the
        // stocks along with their operation and order chain.
        builder.HasMany(e => e.Stocks).WithOne()
            .HasForeignKey(nameof(Stock.LocalServerId))
            .IsRequired(false)
            ;
    }

    public virtual ICollection<Stock> Stocks { get; set; } = new HashSet<Stock>();
}
