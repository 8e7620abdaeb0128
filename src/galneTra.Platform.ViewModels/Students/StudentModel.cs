/*
 * Shapes a student for display, adding the account, a full name, academic details and a search
 * entry on top of the create form's fields.
 */
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Students.Forms;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Models.Shared.Definition;

namespace galneTra.Platform.ViewModels.Students;

[Approvable]
public record StudentModel : CreateStudentForm, IHaveEntityModel, IHaveAcademicDetails
{
	public string? FullName => Account?.FullName;
	public AcademicDetails Academics { get; set; }

    public AccountModel? Account
    {
        // Reads and writes the same "Account" slot as the create form, typed as AccountModel.
        get => Get<AccountModel>("Account", new AccountModel());
        set => Set(value, "Account");
    }

    /// <summary>
    /// Built afresh on each read. Null Groups and CurrentTrack concatenate as empty strings, giving
    /// a SubTitle of " ".
    /// </summary>
    public SearchModel SearchModel => new()
    {
        Id = Id,
        Entity = EntityKind.Student,
        Title = Account?.FullName,
        SubTitle = Academics.Groups  + " " +  Academics.CurrentTrack,
        Description = Academics.Groups,
        IconId = Account?.PhotoId,
    };

    /// <summary>
    /// Keeps Academics non-null so SearchModel can be read before mapping.
    /// </summary>
    public StudentModel()
{
    Academics = new AcademicDetails();
}

}
