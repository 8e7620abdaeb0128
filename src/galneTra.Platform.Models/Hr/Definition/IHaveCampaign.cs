/*
 * Exposes a read-only campaign key, with its type left to the implementing record.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Indentifier;
using Microsoft.AspNetCore.Http;



namespace galneTra.Platform.Models.Hr.Definition;
public interface IHaveCampaign<TKey>
{
    TKey CampaignId { get; }
}
