/*
 * Describes an entrance rule for display by adding a Group text and redeclaring the rule's demand
 * type, name, marks and description on top of EntranceRuleCreateForm, this time with validation,
 * labels and UI hints. Those redeclared properties hide the same-named ones of the base form
 * rather than share them, so a value set through an EntranceRuleCreateForm reference is not seen
 * here, and the reverse. Range on DemandType takes its bounds as the member names Normal and
 * Deactivated and converts them to the enum when validating. In PrintMembers each override calls
 * its base first, so inherited members are printed before this record's own.
 */
using galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;
using galneTra.Academics.ViewModels.Admissions.Enums;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions.EntranceRules;

/// <summary>
/// All properties that can view-only.
/// </summary>
public record EntranceRuleModel : EntranceRuleCreateForm
{
    #region H. Property
    /// <summary>
    /// Grouping entrance requirement
    /// </summary>
    [MaxLength(255, ErrorMessage = "Maximum length of {1} characters.")]
    [Display(Name = "Entrance rule group")]
    [UIHint("Textbox")]
    public string Group { get; set; }
    /// <summary>
    /// Demand type
    /// </summary>
    [Display(Name = "DemandType")]
    [Required(ErrorMessage = "{0} is required.")]
    [Range(typeof(DemandType), "Normal", "Deactivated", ErrorMessage = "Selection of [{0}] must be between {1} and {2}")]
    [UIHint("Textbox")]
    public new DemandType DemandType { get; set; }
    /// <summary>
    /// Criteria name
    /// </summary>
    [MaxLength(255, ErrorMessage = "Maximum length of {1} characters.")]
    [Display(Name = "Criteria name")]
    [UIHint("Textbox")]
    public string Name { get; set; }
    /// <summary>
    /// Request mark at least
    /// </summary>
    [Range(0, 10000, ErrorMessage = "Maximum acceptance is 0 to 10000")]
    [Required(ErrorMessage = "Required least demand mark.")]
    [Display(Name = "Required mark")]
    [UIHint("Textbox")]
    public double MarkRequire { get; set; }
    /// <summary>
    /// Max mark to cut-off
    /// </summary>
    [Range(0, 10000, ErrorMessage = "Maximum acceptance is 0 to 10000")]
    [Required(ErrorMessage = "Required most possible mark.")]
    [Display(Name = "Limit marking")]
    [UIHint("Textbox")]
    public double MarkMax { get; set; }
    /// <summary>
    /// More information about this criteria
    /// </summary>
    [MaxLength(255)]
    [Display(Name = "Description")]
    [UIHint("TextArea")]
    public string Description { get; set; }
    #endregion
    #region PO. String conversion
    /// <summary>
    /// Produces "EntranceRuleModel { members }". The space before the closing brace is added only
    /// when PrintMembers reports that it wrote something, which this override always does.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(EntranceRuleModel)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    protected override bool PrintMembers(StringBuilder builder)
    {
        // Model's members are written first through the chain, because EntranceRuleCreateForm and
        // EntranceRuleUpdateForm only forward to it. The comma is added only when that chain
        // reports that it wrote something.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        // A null Group, Name or Description appends nothing, giving for example "Group = ,
        // DemandType = ...". The marks go through double.ToString, so the current culture decides
        // the decimal separator.
        builder.Append($"Group = "); builder.Append(Group);
        builder.Append(", DemandType = "); builder.Append(DemandType.ToString());
        builder.Append(", Name = "); builder.Append(Name);
        builder.Append(", MarkRequire = "); builder.Append(MarkRequire.ToString());
        builder.Append(", MarkMax = "); builder.Append(MarkMax.ToString());
        builder.Append(", Description = "); builder.Append(Description);
        return true;
    }
    #endregion
}
