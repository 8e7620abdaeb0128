/*
 * Stores one piece of user feedback. It holds free-text answers to four survey questions whose
 * labels come from the Lang resources, a rating, optional contact details and an optional
 * screenshot kept as raw bytes. It may be linked to an account.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.Models.Communication.Socials;

public class FeedBack : RootEntity<FeedBack>, IHaveAccount<long?>
{
    public long? AccountId { get; set; }
    /// <summary>
    /// The Display names are keys that are looked up in the Lang resource type. They are not the
    /// question text itself.
    /// </summary>
    [Display(Name = "Are_you_generally_satisfied_with_the_product__How_do_you_rate_it_", ResourceType = typeof(Lang))]
    public string GeneralSatisfaction { get; set; }
    [Display(Name = "What_features_appear_useful_", ResourceType = typeof(Lang))]
    public string UsefulFeatures { get; set; }
    [Display(Name = "Are_there_any_problems", ResourceType = typeof(Lang))]
    public string Problems { get; set; }
    [Display(Name = "Are_there_any_features_you_would_like_to_have_but_did_not_find_", ResourceType = typeof(Lang))]
    public string MissingFeatures { get; set; }
    public int RatingOver5 { get; set; }
    public string? Email { get; set; }
    public bool CanContact { get; set; }
    public byte[]? ScreenShoot { get; set; }
    public override void Configure(EntityTypeBuilder<FeedBack> builder)
    {
        // Links AccountId to Account with no navigation property on either side. The link is
        // optional, so feedback with a null AccountId is allowed.
        builder.HasOne<Account>().WithMany().HasForeignKey(x => x.AccountId).IsRequired(false);
    }
}
