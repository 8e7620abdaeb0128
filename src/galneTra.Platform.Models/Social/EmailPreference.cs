/*
 * Entity holding two boolean e-mail preferences: newsletters and software updates.
 */
namespace galneTra.Platform.Models.Social;

public class EmailPreference : RootEntity<EmailPreference>
{

    public bool Newsletters { get; set; }

    public bool SoftwareUpdates { get; set; }
}
