/*
 * Holds the editable enrollment fields (plan, group description, status and description) through
 * the base Model's named Get and Set calls. It prints them after any base members, and equality
 * and hashing defer wholly to the base record.
 */
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using System.Text;

namespace galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;

public record UpdateEnrollmentForm : Model
{
    public Id? PlanId { get => Get<Id?>(nameof(PlanId)); set => Set(value); }

    public string? GroupDescription { get => Get<string?>(nameof(GroupDescription)); set => Set(value); }

    /// <summary>
    /// Reads back the enum's default value when no status has been set.
    /// </summary>
    public EnrollmentStatus Status { get => Get(nameof(Status), default(EnrollmentStatus)); set => Set(value); }

    public string? Description { get => Get<string?>(nameof(Description)); set => Set(value); }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("UpdateEnrollmentForm");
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
        // The separator is added only when the base printed something, so the output never starts
        // with a stray comma.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("PlanId = ");
        builder.Append(PlanId.ToString());
        builder.Append(", GroupDescription = ");
        // A null group description appends nothing and leaves just the label.
        builder.Append(GroupDescription);
        builder.Append(", Status = ");
        builder.Append(Status.ToString());
        builder.Append(", Description = ");
        builder.Append(Description);
        return true;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public virtual bool Equals(UpdateEnrollmentForm other)
    {
        // No property is compared here, so whether two forms match depends entirely on the base
        // record's equality.
        return ((object)this == other || base.Equals(other));
    }
}
