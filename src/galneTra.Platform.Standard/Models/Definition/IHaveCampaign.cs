namespace galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Entities;
using System.Text.Json.Serialization;


/// <summary>
/// Action run in this campaign key
/// </summary>
public interface IHaveCampaign<out TKey>
{
    /// <summary>
    /// Covariant key, so a type can expose a more derived key.
    /// </summary>
    TKey CampaignId { get; }
}

public interface IHaveCampaign : IHaveCampaign<long>
{
}
