/*
 * Adds no properties of its own to Model and only puts its own name in ToString. Both
 * AdmissionCreateForm and SubmissionCreateForm build on it.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Admissions.Forms;

/// <summary>
/// Required form to edit admission.
/// </summary>
public record AdmissionUpdateForm : Model
{
    #region PO. String conversion
    /// <summary>
    /// The result is "AdmissionUpdateForm { }" if Model's PrintMembers writes nothing and returns
    /// false. Otherwise Model's members sit between the braces, followed by a space.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append($"{nameof(AdmissionUpdateForm)}");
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
