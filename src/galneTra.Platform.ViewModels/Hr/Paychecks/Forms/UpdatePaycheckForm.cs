/*
 * Holds the editable paycheck fields (name, description and pay day). Each one is read and written
 * through the inherited Model Get/Set pair instead of a backing field, and the create form derives
 * from this record, so both flows share these rules.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Platform.ViewModels.Hr.Paychecks.Forms;

public record UpdatePaycheckForm : Model, IHaveName, IHaveDescription
{
    /// <summary>
    /// Required rejects null, empty and whitespace-only text by default. StringLength allows up to
    /// 256 characters, so a 257-character name fails.
    /// </summary>
    [Display(Name = "Name")]
    [Required(ErrorMessage = Message.Required)]
    [StringLength(256, ErrorMessage = Message.StringLength)]
    public string? Name
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Description about the payment event
    /// e.g. Payment of location delegates, retainership fees
    /// </summary>
    [Display(Name = nameof(Description))]
    [StringLength(256, ErrorMessage = Message.StringLength)]
    public string? Description
    {
        get => Get<string?>() ?? default;
        set => Set<string?>(value);
    }

    /// <summary>
    /// Employee might receive payment for special occasion
    /// </summary>
    public DateTime PayDay
    {
        get => Get<DateTime>();
        set => Set<DateTime>(value);
    }

}
