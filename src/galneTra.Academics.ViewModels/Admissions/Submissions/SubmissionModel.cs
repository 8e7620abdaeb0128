/*
 * Represents an admission submission with no properties beyond Model; ToString labels Model's
 * printed members with this record's name.
 */
using galneTra.Platform.Standard.Models;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions.Submissions;

/// <summary>
/// Required model for admission submission.
/// </summary>
public record SubmissionModel : Model
{
    #region PO. String conversion
    /// <summary>
    /// Follows the same brace and spacing rules as the form records: whether a space comes before
    /// "}" depends on whether Model's PrintMembers returned true.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(SubmissionModel)}");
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
