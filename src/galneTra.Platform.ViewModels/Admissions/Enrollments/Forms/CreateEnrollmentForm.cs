/*
 * Extends the enrollment update form with the student, account, campaign and group identifiers and
 * the course forms needed to create an enrollment. ToString and PrintMembers chain to the base, so
 * the update fields print first. Equality and hashing add this record's plain properties to the
 * base result.
 */
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Studies.Courses.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace galneTra.Platform.ViewModels.Admissions.Enrollments.Forms;

public record CreateEnrollmentForm : UpdateEnrollmentForm
{
    /// <summary>
    /// Only StudentId goes through the base Get and Set by name, and it falls back to Id.Empty when
    /// unset. It is not part of the equality or hash below.
    /// </summary>
    public Id StudentId { get => Get(nameof(StudentId), Id.Empty); set => Set(value); }

    public Id AccountId { get; set; }

    public Id CampaignId { get; set; }

    public Id GroupId { get; set; }

    /// <summary>
    /// Starts as an empty collection, so a new form always has a list to add courses to.
    /// </summary>
    public ObservableCollection<CreateCourseForm> Courses { get; set; } = new();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("CreateEnrollmentForm");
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

        builder.Append("StudentId = ");
        builder.Append(StudentId.ToString());
        builder.Append(", AccountId = ");
        builder.Append(AccountId.ToString());
        builder.Append(", CampaignId = ");
        builder.Append(CampaignId.ToString());
        builder.Append(", GroupId = ");
        builder.Append(GroupId.ToString());
        builder.Append(", Courses = ");
        // The collection is appended as an object, so its own ToString decides the text, not the
        // course forms.
        builder.Append(Courses);
        return true;
    }

    public override int GetHashCode()
    {
        return ((((base.GetHashCode() * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(AccountId)) * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(CampaignId)) * -1521134295 + EqualityComparer<Id>.Default.GetHashCode(GroupId)) * -1521134295) + EqualityComparer<ObservableCollection<CreateCourseForm>>.Default.GetHashCode(Courses);
    }

    public virtual bool Equals(CreateEnrollmentForm other)
    {
        // Courses match only when both forms hold the same collection instance, because the
        // default comparer uses reference equality for it.
        return ((object)this == other || (base.Equals((UpdateEnrollmentForm)other) && EqualityComparer<Id>.Default.Equals(AccountId, other.AccountId) && EqualityComparer<Id>.Default.Equals(CampaignId, other.CampaignId) && EqualityComparer<Id>.Default.Equals(GroupId, other.GroupId) && EqualityComparer<ObservableCollection<CreateCourseForm>>.Default.Equals(Courses, other.Courses)));
    }
}
