/*
 * Declares nothing beyond Model; its own code only puts the record's name in ToString.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Admissions.Submissions.Forms;

/// <summary>
/// Required form to edit admission submission.
/// </summary>
public record SubmissionUpdateForm : Model
{
    #region PO. String conversion
    /// <summary>
    /// Gives "SubmissionUpdateForm { }" when Model prints nothing, and "SubmissionUpdateForm {
    /// members }" otherwise.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(SubmissionUpdateForm)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Delegating leaves Model's members, formatted by Model, as the only content.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
