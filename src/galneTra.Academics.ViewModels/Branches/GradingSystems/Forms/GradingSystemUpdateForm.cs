/*
 * Holds the grading system's name, the one field this update form declares, read and written
 * through the Model base's Get and Set helpers.
 */
#nullable enable

using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.GradingSystems.Forms;

public record GradingSystemUpdateForm : Model
{
    public string? Name
    {
        get => Get<string?>();
        set => Set(value);
    }
}
