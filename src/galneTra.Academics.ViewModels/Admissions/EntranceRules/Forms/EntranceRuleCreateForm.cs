/*
 * Holds the values entered to create an entrance rule, on top of EntranceRuleUpdateForm: the group
 * identifier, demand type, rule name, required and maximum marks, and a description.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Academics.ViewModels.Admissions.Enums;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;

/// <summary>
/// All properties that has to be filled to create new entrance rule.
/// </summary>
public record EntranceRuleCreateForm : EntranceRuleUpdateForm
{
    [Id]
    public Id GroupId { get; set; }
    public DemandType DemandType { get; set; }
    public string Name { get; set; }
    public double MarkRequire { get; set; }
    public double MarkMax { get; set; }
    public string Description { get; set; }

    #region PO. String conversion
    /// <summary>
    /// Produces "EntranceRuleCreateForm { ... }", with the space before the brace only when
    /// PrintMembers returns true.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(EntranceRuleCreateForm)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Only forwards to the base, so GroupId and the other properties declared here are left out of
    /// the text; only the members printed further down the chain appear.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
