/*
 * Carries what is entered to create an admission submission: an optional admission, the entrance
 * rule it answers, an optional document, the mark, and whether the condition is met. It builds on
 * AdmissionUpdateForm, not SubmissionUpdateForm, so its ToString chain runs through that record to
 * Model.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Academics.ViewModels.Admissions.Forms;

namespace galneTra.Academics.ViewModels.Admissions.Submissions.Forms;

/// <summary>
/// Required form to create new admission submission.
/// </summary>
public record SubmissionCreateForm : AdmissionUpdateForm
{
    [Id]
    public Id? AdmissionId { get; set; }
    [Id]
    public Id RuleId { get; set; }
    /// <summary>
    /// Unlike the two identifiers above, DocumentId has no Id attribute.
    /// </summary>
    public Id? DocumentId { get; set; }
    public double Mark { get; set; }
    public bool IsConditionMeet { get; set; }

    #region PO. String conversion
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(SubmissionCreateForm)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// Forwards through AdmissionUpdateForm to Model, so none of the five properties declared here
    /// appear in the text.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
