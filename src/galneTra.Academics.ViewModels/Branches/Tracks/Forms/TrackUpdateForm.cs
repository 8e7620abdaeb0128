/*
 * Holds a track's editable fields, a required Name and an optional education system form, and
 * prints them after the base Model's members.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;
using galneTra.Academics.ViewModels.Branches.EducationSystems.Forms;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.Tracks.Forms;

public record TrackUpdateForm : Model
{
    /// <summary>
    /// Validation fails when Name is null, empty or only whitespace, and reports the given key text
    /// as the message. The value is read and written through the base Model's Get and Set, not
    /// through a field here.
    /// </summary>
    [Required(ErrorMessage = "The_field_is_required")]
    public string? Name { get => Get<string>(); set => Set(value); }

    public EducationSystemUpdateForm? EducationSystem { get; set; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("TrackUpdateForm");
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

        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", EducationSystem = ");
        builder.Append((object?)EducationSystem);
        return true;
    }
}
