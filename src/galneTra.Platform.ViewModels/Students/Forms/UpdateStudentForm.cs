using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Attributes.Validation;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared.Definitions;

namespace galneTra.Platform.ViewModels.Students.Forms;

/// <summary>
/// Represents a model to update a student's information.
/// </summary>
public record UpdateStudentForm : Model, IHaveAccountModel
{
    /// <summary>
    /// The status of the student's account update.
    /// </summary>
    [Required(StudentStatus.Current)]
    public StudentStatus Status { get => Get(StudentStatus.Current); set => Set(value); }

    /// <summary>
    /// Represents an account update form.
    /// </summary>
    public UpdateAccountForm Account { get => Get((UpdateAccountForm)null); set => Set(value); }
}
