/*
 * Entity for user feedback: free-text answers, an integer rating, contact details, a screenshot
 * and an optional account link.
 */
using System.ComponentModel;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Social;

public class FeedBack : RootEntity<FeedBack>, IHaveAccount<long?>
{

    /// <inheritdoc/>
    public long? AccountId { get; set; }

    /// <summary>
    /// Each Display Description is a key looked up in the Lang resource class.
    /// </summary>
    [Display(Description = "Are_you_generally_satisfied_with_the_product___how_do_you_rate_it__", ResourceType = typeof(Lang))]
    public string GeneralSatisfaction { get; set; }

    [Display(Description = "What_feature_appear_useful", ResourceType = typeof(Lang))]
    public string UsefulFeatures { get; set; }

    [Display(Description = "Are_there_any_problems", ResourceType = typeof(Lang))]
    public string Problems { get; set; }

    [Display(Description = "Are_there_any_features_you_d_like_to_have_but_did_not_find__", ResourceType = typeof(Lang))]
    public string MissingFeatures { get; set; }

    /// <summary>
    /// No range attribute, so any int is stored.
    /// </summary>
    public int RatingOver5 { get; set; }

    public string Email { get; set; }

    public bool CanContact { get; set; }

    /// <summary>
    /// The image bytes are held in the row itself.
    /// </summary>
    public byte[] ScreenShoot { get; set; }

    /// <inheritdoc/>
    public override void Configure(EntityTypeBuilder<FeedBack> builder)
    {
        // The base configuration runs first, so the inherited mappings still apply.
        base.Configure(builder);
        // Links to Account with no navigation on either side; the nullable AccountId lets feedback
        // be saved without an account.
        builder.HasOne<Account>().WithMany().HasForeignKey(x => x.AccountId).IsRequired(false);
    }

}
