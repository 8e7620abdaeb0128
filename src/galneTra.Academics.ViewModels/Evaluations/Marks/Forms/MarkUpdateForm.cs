/*
 * Editable mark fields whose values sit in the Model base's keyed storage. They are read through
 * Get with a fallback and written through Set.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.ViewModels.Evaluations.Marks.Forms;

public record MarkUpdateForm : Model, IHaveScore
{
    public double Score
    {
        get => Get("Score", 0.0);
        set => Set(value, "Score");
    }

    public string? Description
    {
        get => Get("Description", default(string));
        set => Set(value, "Description");
    }
}
