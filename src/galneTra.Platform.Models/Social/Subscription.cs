/*
 * Plain class, not an entity, that pairs a subscription id with a channel.
 */
using galneTra.Platform.Models.Social.Enums;

namespace galneTra.Platform.Models.Social;

public class Subscription
{
   public long SubscriptionId { get;set; }

    public MessageChannel Channel { get; set; }    
}
