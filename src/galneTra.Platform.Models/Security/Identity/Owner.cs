/*
 * Links an organization and an account, both optional. The pair is unique, and both navigations
 * are loaded with every query.
 */
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity
{
    public partial class Owner : RootEntity<Owner>, IHaveOrganization<long?>, IHaveAccount<long?>
    {
        public virtual Organization? Organization { get; set; }
        public virtual Account? Account { get; set; }

        public override void Configure(EntityTypeBuilder<Owner> builder)
        {
            // Both relations are many-to-one with no inverse collection, so many owners can share
            // one organization or account.
            builder.HasOne(e => e.Organization)
                .WithMany()
                .HasForeignKey(e => e.OrganizationId)
                .IsRequired(false);

            builder.HasOne(e => e.Account)
                .WithMany()
                .HasForeignKey(e => e.AccountId)
                .IsRequired(false);

            // Each organization and account combination can appear at most once.
            builder.HasIndex(e => new
            {
                e.OrganizationId, e.AccountId
            }).IsUnique();

            // AutoInclude makes every Owner query join Organization and Account without an
            // explicit Include.
            builder.Navigation(e => e.Organization).AutoInclude(true);
            builder.Navigation(e => e.Account).AutoInclude(true);
        }

        public long? OrganizationId { get; set; }
        public long? AccountId { get; set; }
    }
}
