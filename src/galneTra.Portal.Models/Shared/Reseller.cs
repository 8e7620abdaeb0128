/*
 * Maps a reseller stored in the Partners table: its company, description and rating, the account
 * it is bound to, its orders and its contract files.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Portal.Models.Shared
{
    [Table("Partners")]
    public class Reseller : RootEntity<Reseller>
    {
        public long AccountId { get; set; }
        public string? Company { get; set; }
        public string? Description { get; set; }
        public int Rating { get; set; }


        public virtual Account? Account { get; set; }
        public virtual ICollection<Order> Orders { get; set; } = new HashSet<Order>();
        public virtual ICollection<FileEntry> Contracts { get; set; } = new HashSet<FileEntry>();

        public override void Configure(EntityTypeBuilder<Reseller> builder)
        {
            // One-to-one with the key on Reseller, so an account backs at most one reseller.
            builder
                .HasOne(e => e.Account)
                .WithOne()
                .HasForeignKey<Reseller>(e => e.AccountId)
                .IsRequired(false);

            // FileEntry has no navigation back to the reseller, so EF Core keeps the reseller key
            // as a shadow property on each contract file.
            builder
                .HasMany(e => e.Contracts)
                .WithOne()
                .IsRequired(false);

            builder
                .HasMany(e => e.Orders)
                .WithOne(e => e.Reseller!)
                .IsRequired(false);
        }
    }
}
