/*
 * Carries the identifiers needed to create an admission, built on AdmissionUpdateForm: an optional
 * student, plus a group and a campaign that are non-nullable Id values.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard.Models.Attributes;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Admissions.Forms;

/// <summary>
/// Required form to create new admission.
/// </summary>
public record AdmissionCreateForm : AdmissionUpdateForm
{
    [Id]
    public Id? StudentId
    {
        get;
        set;
    }

    [Id]
    public Id GroupId
    {
        get;
        set;
    }

    [Id]
    public Id CampaignId
    {
        get;
        set;
    }

    #region PO. String conversion
    /// <summary>
    /// Writes "AdmissionCreateForm { }" when the base chain prints nothing; otherwise the base
    /// members sit between the braces.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(AdmissionCreateForm)}");
        builder.Append(" { ");
        
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }
        
        builder.Append('}');
        return builder.ToString();
    }
    /// <summary>
    /// StudentId, GroupId and CampaignId are not printed, since this only forwards to
    /// AdmissionUpdateForm and from there to Model.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
