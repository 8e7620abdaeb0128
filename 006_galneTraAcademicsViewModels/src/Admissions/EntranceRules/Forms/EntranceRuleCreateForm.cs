using System.ComponentModel.DataAnnotations;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;

/// <summary>
/// All properties that has to be filled to create new entrance rule.
/// </summary>
public record EntranceRuleCreateForm : EntranceRuleUpdateForm
{
    #region PO. String conversion
    /// <summary>
    /// Prints only the members inherited from EntranceRuleUpdateForm and Model. EntranceRuleModel
    /// builds on this record.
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
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
