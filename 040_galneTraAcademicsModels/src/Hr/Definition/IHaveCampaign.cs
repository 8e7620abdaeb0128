namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Exposes a campaign key without binding any navigation property.
/// </summary>
public interface IHaveCampaign<TKey>
{
	TKey CampaignId { get; }
}
