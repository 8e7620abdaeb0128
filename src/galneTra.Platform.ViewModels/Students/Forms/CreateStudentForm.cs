/*
 * Extends the update form with the account and school ids and an account form needed when creating
 * a student.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.ViewModels.Shared;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Models.Validation;

namespace galneTra.Platform.ViewModels.Students.Forms;

public record CreateStudentForm : UpdateStudentForm
{
    public Id AccountId { get; set; }
    public Id SchoolId { get; set; }

    public CreateAccountForm Account
    {
        // Stored under the "Account" key, which StudentModel hides with its own AccountModel-typed
        // property.
        get => Get<CreateAccountForm>("Account");
        set => Set(value, "Account");
    }
}
