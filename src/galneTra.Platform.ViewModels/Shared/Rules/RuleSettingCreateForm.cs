/*
 * Adds the ownership scope to a rule setting. An organization is required, the campaign and zone
 * are optional, and an entity kind is set.
 */
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Shared.Rules
{
	public record RuleSettingCreateForm : RuleSettingUpdateForm
	{
		public Id OrganizationId { get; set; }

		public Id? CampaignId { get; set; }

		public Id? ZoneId { get; set; }

		public EntityKind EntityKind { get; set; }

	}
}
