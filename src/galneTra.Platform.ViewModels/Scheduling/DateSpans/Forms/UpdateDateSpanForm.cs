/*
 * Stores a date span's name, description and optional rule form through Model's Get and Set.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.ViewModels.Scheduling.RRules.Forms;

namespace galneTra.Platform.ViewModels.Scheduling.DateSpans.Forms;
public record UpdateDateSpanForm : Model
{
    public string Name
    {
        get => Get<string?>();
        // The null-forgiving operator passes value to Set as non-null without any check.
        set => Set(value!);
    }

    public string? Description
    {
        get => Get<string?>();
        set => Set(value);
    }

    public UpdateRRuleForm? RRule
    {
        get => Get<UpdateRRuleForm?>();
        set => Set(value);
    }
}
