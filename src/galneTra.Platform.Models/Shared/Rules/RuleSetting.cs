/*
 * Defines a per-organization record that switches one numbered rule for one entity kind,
 * optionally narrowed to a campaign and a zone; DbRule looks up the matching row to decide whether
 * its rule is enabled.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Geo.Zones;


namespace galneTra.Platform.Models.Shared.Rules {

    [Display(
        Name = "RuleSetting",
        Description = nameof(Lang.Management_Rules_let_you_control_different_settings_in_the_application__You_can_turn_specific_rules_on_or_off_as_needed_),
        ResourceType = typeof(Lang))]
    public class RuleSetting : OrganizationEntity<RuleSetting>, IHaveNumber, IHaveDisabledOn {
        public long? CampaignId { get; set; }
        public long? ZoneId { get; set; }
        public EntityKind EntityKind { get; set; }
        public string Number { get; set; } = default!;
        /// <summary>
        /// DbRule treats a matching row as enabled only while this is null, so setting it disables
        /// the rule.
        /// </summary>
        public DateTimeOffset? DisabledOn { get; set; }


        public virtual Campaign Campaign { get; set; } = default!;
        public virtual Zone Zone { get; set; } = default!;
        public override void Configure(EntityTypeBuilder<RuleSetting> builder) {
            builder.HasOne(e => e.Campaign).WithMany().HasForeignKey(e => e.CampaignId).OnDelete(DeleteBehavior.NoAction);
            builder.HasOne(e => e.Zone).WithMany().HasForeignKey(e => e.ZoneId).OnDelete(DeleteBehavior.NoAction);
            // Gets or creates a unique index on Number alone and then removes it, so several rows
            // can share the same rule number.
            builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique(true).Metadata.Properties);
            // Uniqueness is kept instead on the campaign, zone, entity kind and number together;
            // OrganizationId is not part of this key.
            builder.HasIndex(e => new { e.CampaignId, e.ZoneId, e.EntityKind, e.Number }).IsUnique(true);
        }
    }
}
