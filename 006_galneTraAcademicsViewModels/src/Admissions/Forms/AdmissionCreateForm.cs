using System.ComponentModel.DataAnnotations;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions.Forms;

/// <summary>
/// Required form to create new admission.
/// </summary>
public record AdmissionCreateForm : AdmissionUpdateForm
{
    #region PO. String conversion
    /// <summary>
    /// Same layout as AdmissionUpdateForm, but labelled with this record's name because the label
    /// comes from nameof here.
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
    /// Anything that AdmissionUpdateForm prints is printed here too.
    /// </summary>
    protected override bool PrintMembers(StringBuilder builder) => base.PrintMembers(builder);
    #endregion
}
