/*
 * Update form that holds the single billing-plan enrollment flag.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Schools.Settings.Forms;

public record UpdateEnrollmentRequirementsForm : Model
{
    public bool RequiresBillingPlanOnEnrollment
    {
        // Reads through Model's Get, passing the property name and false, instead of using a
        // backing field.
        get => Get ( nameof ( RequiresBillingPlanOnEnrollment ), false );
        set => Set ( value );
    }
}
