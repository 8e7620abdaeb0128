/*
 * Academic preference forms, where the create variant redeclares Enrollment with the create-form
 * type.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Schools.Settings.Forms
{
    public record AcademicPreferenceUpdateForm : Model
    {
        public EnrollmentRequirementsUpdateForm? Enrollment { get; set; }
    }

    public record AcademicPreferenceCreateForm : AcademicPreferenceUpdateForm
    {
        /// <summary>
        /// Because of new, this is a separate property from the base Enrollment, and code holding
        /// the base type reads the base one.
        /// </summary>
        public new EnrollmentRequirementsCreateForm? Enrollment { get; set; }
    }
}
