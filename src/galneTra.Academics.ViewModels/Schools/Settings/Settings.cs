/*
 * Enrollment and billing settings as update, create and model records, each deriving from the one
 * before, so a model can stand wherever a create or update form is expected. The requirement flags
 * live in Model's Get/Set storage, while billing and the setting aggregates use plain
 * auto-properties. The setting records redeclare Requirement and Billing with new, so each level
 * has its own pair of properties, and which one is read depends on the static type used.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Schools.Settings
{
    public record EnrollmentRequirementsUpdateForm : Model
    {
        public bool PreviousLevelCompletionRequired
        {
            // Reads false until a value is set.
            get => Get(nameof(PreviousLevelCompletionRequired), false);
            set => Set(value);
        }

        public bool ParallelGroupAllowed
        {
            get => Get(nameof(ParallelGroupAllowed), false);
            set => Set(value);
        }

        public bool ParallelTrackAllowed
        {
            get => Get(nameof(ParallelTrackAllowed), false);
            set => Set(value);
        }

        public bool ParallelSectionAllowed
        {
            get => Get(nameof(ParallelSectionAllowed), false);
            set => Set(value);
        }
    }

    /// <summary>
    /// Adds no members to the update form.
    /// </summary>
    public record EnrollmentRequirementsCreateForm : EnrollmentRequirementsUpdateForm
    {
    }

    public record EnrollmentRequirementsModel : EnrollmentRequirementsCreateForm
    {
    }

    public record BillingRequirementsUpdateForm : Model
    {
        public bool RequiresPlanOnEnrollment { get; set; }
    }

    public record BillingRequirementsCreateForm : BillingRequirementsUpdateForm
    {
    }

    public record BillingRequirementsModel : BillingRequirementsCreateForm
    {
    }

    public record EnrollmentSettingUpdateForm : Model
    {
        public EnrollmentRequirementsUpdateForm? Requirement { get; set; }

        public BillingRequirementsUpdateForm? Billing { get; set; }
    }

    public record EnrollmentSettingCreateForm : EnrollmentSettingUpdateForm
    {
        /// <summary>
        /// Hides the base Requirement; the base property stays null unless it is set through the
        /// base type.
        /// </summary>
        public new EnrollmentRequirementsCreateForm? Requirement { get; set; }

        public new BillingRequirementsCreateForm? Billing { get; set; }
    }

    public record EnrollmentSettingModel : EnrollmentSettingCreateForm
    {
        public new EnrollmentRequirementsModel? Requirement { get; set; }

        public new BillingRequirementsModel? Billing { get; set; }
    }
}
