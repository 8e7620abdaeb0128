/*
 * Editable part of a salary: a required name and an optional description, the latter satisfying
 * IHaveDescription.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
namespace galneTra.Platform.ViewModels.Hr.Salaries.Forms;

public record UpdateSalaryForm : Standard.Models.Model, IHaveDescription
{
    public string Name { get; set; } = null!;

    public string? Description { get; set; }
}
