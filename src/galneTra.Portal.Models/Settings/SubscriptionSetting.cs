/*
 * Holds two flags: one for newsletters, one for software updates.
 */
namespace galneTra.Portal.Models.Settings
{
    public class SubscriptionSetting
    {

        public bool Newsletters { get; set; }

        public bool SoftwareUpdates { get; set; } 
    }

}
