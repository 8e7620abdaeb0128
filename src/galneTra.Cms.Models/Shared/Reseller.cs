/*
 * Maps a reseller partner to the Partners table, together with its account, contract files and
 * orders. Configure links the reseller one-to-one to an account, with AccountId on the reseller
 * side. Contracts and orders are optional one-to-many links, and only Order has a navigation back
 * to the reseller.
 */
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations.Schema;

namespace galneTra.Cms.Models.Shared
{
 [Table("Partners")]
 public class Reseller : RootEntity<Reseller>
 {
  public virtual Account Account { get; set; } = null!;
  public long AccountId { get; set; }

  public virtual ICollection<Order> Orders { get; set; } = new HashSet<Order>();
  public virtual ICollection<FileEntry> Contracts { get; set; } = new HashSet<FileEntry>();

  public string Company { get; set; } = null!;
  public string? Description { get; set; }
  public int Rating { get; set; }

  public override void Configure(EntityTypeBuilder<Reseller> builder)
  {
   _ = builder.HasOne(e => e.Account).WithOne().HasForeignKey<Reseller>(e => e.AccountId).IsRequired(false);
   // FileEntry gets no navigation to the reseller, so the contracts link is visible only from this
   // side.
   _ = builder.HasMany(e => e.Contracts).WithOne().IsRequired(false);
   _ = builder.HasMany(e => e.Orders).WithOne(e => e.Reseller!).IsRequired(false);
  }
 }
}
