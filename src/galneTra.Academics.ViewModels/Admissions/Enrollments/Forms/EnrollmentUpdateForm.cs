/*
 * Carries the editable fields of an enrollment: plan, group description, status and description.
 * Each property is read and written through the base Model's Get and Set calls, and the record
 * declares no fields of its own. PrintMembers appends the base's members first and then these
 * four. ToString wraps that text in the type name and braces. Equality and hashing are left to the
 * base.
 */
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using System.Text;

namespace galneTra.Academics.ViewModels.Admissions.Enrollments.Forms;

public record EnrollmentUpdateForm : Model
{
    public Id? PlanId { get => Get<Id?>(); set => Set(value); }
    public string? GroupDescription { get => Get<string?>(); set => Set(value); }
    public EnrollmentStatus Status { get => Get<EnrollmentStatus>(); set => Set(value); }
    public string? Description { get => Get<string?>(); set => Set(value); }

    public override string ToString()
    {
        StringBuilder builder = new();
        builder.Append("EnrollmentUpdateForm");
        builder.Append(" { ");
        // PrintMembers here always returns true, so a space always comes before the closing brace.
        if (PrintMembers(builder))
            builder.Append(' ');
        builder.Append('}');
        return builder.ToString();
    }

    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
            builder.Append(", ");
        builder.Append("PlanId = ");
        builder.Append(PlanId.ToString());
        builder.Append(", GroupDescription = ");
        builder.Append(GroupDescription);
        builder.Append(", Status = ");
        builder.Append(Status.ToString());
        builder.Append(", Description = ");
        builder.Append(Description);
        return true;
    }

    public override int GetHashCode() => base.GetHashCode();

    public virtual bool Equals(EnrollmentUpdateForm? other)
            => ReferenceEquals(this, other) || base.Equals(other);

    protected EnrollmentUpdateForm(EnrollmentUpdateForm original) : base(original)
    {
    }

    public EnrollmentUpdateForm() { }
}
