/*
 * Feedback submission form with four free-text answers whose prompts come from localized resource
 * descriptions, plus a rating, an optional email, a contact consent flag and screenshot bytes. The
 * overridden IsValid adds a rule about which answers must be filled to the inherited check.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Geo.Standard;

namespace galneTra.Platform.ViewModels.Communication.FeedBacks.Forms
{
    public record CreateFeedBackForm:UpdateFeedBackForm
    {
        public Id AccountId { get; set; }

        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Are_you_generally_satisfied_with_the_product___how_do_you_rate_it__))]
        public string GeneralSatisfaction { get; set; }

        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.What_feature_appear_useful))]
        public string UsefulFeatures { get; set; }

        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Are_there_any_problems))]
        public string? Problems { get; set; }

        [Display(ResourceType = typeof(Lang), Description = nameof(Lang.Are_there_any_features_you_d_like_to_have_but_did_not_find__))]
        public string? MissingFeatures { get; set; }

        public int RatingOver5 { get; set; }
        public string? Email { get; set; }
        public bool CanContact { get; set; }
        public byte[]? ScreenShoot { get; set; }

        /// <summary>
        /// Valid when the base check passes and GeneralSatisfaction has non-blank text. Otherwise
        /// any non-blank UsefulFeatures, Problems or MissingFeatures still makes it valid, even if
        /// the base check failed. For example, a blank GeneralSatisfaction with Problems = "Crash"
        /// gives true. RatingOver5, Email and ScreenShoot are never checked.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                if (!base.IsValid || string.IsNullOrWhiteSpace(GeneralSatisfaction))
                {
                    return !string.IsNullOrWhiteSpace(UsefulFeatures) || !string.IsNullOrWhiteSpace(Problems) || !string.IsNullOrWhiteSpace(MissingFeatures);
                }

                return true;
            }
        }
    }
}
