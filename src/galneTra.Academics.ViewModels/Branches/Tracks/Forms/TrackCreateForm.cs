/*
 * Carries the fields for creating a track. It adds a school, an optional education system id or
 * form, and group forms to the update form's Name. Printing runs the update form's members first,
 * then these.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Academics.ViewModels.Branches.Groups.Forms;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Branches.Tracks.Forms;

public record TrackCreateForm : TrackUpdateForm
{
    public Id SchoolId { get; set; }

    public Id? EducationSystemId { get; set; }

    /// <summary>
    /// Hides the base EducationSystem, which is typed as EducationSystemUpdateForm. Code holding a
    /// TrackUpdateForm reference reads the base property, so the two can hold different values, and
    /// both appear in ToString.
    /// </summary>
    public EducationSystemCreateForm? EducationSystem { get; set; }

    public ObservableCollection<GroupCreateForm> Groups { get; set; } = new();


    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("TrackCreateForm");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("SchoolId = ");
        builder.Append(SchoolId.ToString());
        builder.Append(", EducationSystemId = ");
        builder.Append(EducationSystemId.ToString());
        builder.Append(", EducationSystem = ");
        builder.Append((object?)EducationSystem);
        builder.Append(", Groups = ");
        builder.Append(Groups);
        return true;
    }

}
