/*
 * Maps a membership group that points at an entity kind, an optional entity id and an optional
 * action. It also maps a self-referencing many-to-many between groups and subgroups. Its equality
 * and hashing compare saved rows by Id and unsaved rows by that triple.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Security.Identity
{
    public class Membership : RootEntity<Membership>, IEntityAction<EntityKind, EntityAction?>
    {
        public long? EntityId { get; set; }
        public EntityKind Entity { get; set; }
        public EntityAction? Action { get; set; }

        public virtual ObservableHashSet<Membership> SubGroups { get; set; }
        public virtual ObservableHashSet<Membership> MemberOf { get; set; }

        public override void Configure(EntityTypeBuilder<Membership> builder)
        {
            // The join table MembershipSubGroups has a composite key (MembershipId, SubId). The
            // extra SubId index serves lookups from a subgroup back to its parents, which the
            // key's leading MembershipId column cannot.
            builder
                .HasMany(e => e.SubGroups)
                .WithMany(e => e.MemberOf)
                .UsingEntity(
                    "MembershipMembership",
                    e => e.HasOne(typeof(Membership)).WithMany().HasForeignKey("SubId"),
                    e => e.HasOne(typeof(Membership)).WithMany().HasForeignKey("MembershipId"),
                    e =>
                    {
                        e.ToTable("MembershipSubGroups");
                        e.HasKey("MembershipId", "SubId");
                        e.HasIndex("SubId");
                    });

            // Covers queries that filter on kind, then action, then entity id.
            builder.HasIndex(e => new
            {
                e.Entity, e.Action, e.EntityId
            });
        }

        public override bool Equals(Membership e, Membership y)
        {
            // Both sides null also yields false, so null never equals null here.
            if (e is null || y is null) return false;
            if (ReferenceEquals(e, y)) return true;
            // Ids decide only when both rows are saved. For example, a saved row with Id 5 and an
            // unsaved row with the same triple fall through to the triple comparison and count as
            // equal.
            if (e.Id != 0 && y.Id != 0) return e.Id == y.Id;
            return e.EntityId == y.EntityId && e.Entity == y.Entity && e.Action == y.Action;
        }

        public override int GetHashCode()
        {
            // Saved rows hash by Id; unsaved rows hash the triple below, starting from 17 and
            // multiplying by 23 at each step.
            if (Id != 0) return Id.GetHashCode();
            unchecked
            {
                var hash = 17;
                hash = hash * 23 + (EntityId?.GetHashCode() ?? 0);
                // A null Entity is replaced by the kind converted from an empty string, so the
                // hash can still be computed.
                hash = hash * 23 + (Entity ?? (EntityKind)string.Empty).GetHashCode();
                hash = hash * 23 + Action.GetHashCode();
                return hash;
            }
        }
    }
}
