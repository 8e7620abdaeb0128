/*
 * Holds one named rank entry that can be scoped by campaign, term and discipline ids. Value
 * equality lets a set of these hold no duplicates.
 */
namespace galneTra.Academics.ViewModels.Reports
{
	using galneTra.Academics.ViewModels.Evaluations.Marks;
	using galneTra.Platform.Standard.Models.Identifier;

	public record RankContext
	{
		public Id? CampaignId { get; set; }
		public Id? TermId { get; set; }
		public Id? DisciplineId { get; set; }
		public string Name { get; set; }
		public StudentRank? Rank { get; set; }
	}
}
