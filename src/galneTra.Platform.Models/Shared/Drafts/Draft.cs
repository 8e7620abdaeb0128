/*
 * Maps an entity that may belong to an organization, with an optional, non-cascading foreign key
 * and a non-unique index on OrganizationId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.Models.Shared.Drafts {
    public class Draft : RootEntity<Draft>, IHaveOrganization<long?> {
        public bool IsDraft { get; }

        public long? OrganizationId { get; set; }
        public override void Configure(EntityTypeBuilder<Draft> builder) {
            builder.HasIndex(e => e.OrganizationId).IsUnique(false);

            builder.HasOne<Organizations.Organization>().WithMany().HasForeignKey(e => e.OrganizationId)
                    .IsRequired(false).OnDelete(DeleteBehavior.NoAction);
            // IsDraft is a stored column computed by the database: a row with OrganizationId set
            // gives 1 and a null OrganizationId gives 0, which is why the property has only a
            // getter.
            builder.Property(e => e.IsDraft).HasComputedColumnSql("CASE WHEN [OrganizationId] IS NULL THEN 0 ELSE 1 END", true);
        }
    }
}
