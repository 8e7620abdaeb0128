namespace galneTra.Academics.Models.Hr.Definition;

/// <summary>
/// Exposes a campaign key without binding any navigation property.
/// </summary>
public interface IHaveCampaign<TKey>
{
	TKey CampaignId { get; }
}

/// <summary>The campaign key as a long.</summary>
public interface IHaveCampaign : IHaveCampaign<long>;
