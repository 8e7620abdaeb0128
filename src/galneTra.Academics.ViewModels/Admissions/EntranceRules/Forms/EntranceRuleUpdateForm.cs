using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;

/// <summary>
/// All properties that can be changed in case to review when studied rules has changed.
/// </summary>
public record EntranceRuleUpdateForm : Model
{
    #region PO. String conversion
    /// <summary>
    /// The first entrance rule level above Model. EntranceRuleModel's text starts with whatever
    /// this level prints.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(EntranceRuleUpdateForm)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// The return value decides whether EntranceRuleModel writes ", " before Group.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
