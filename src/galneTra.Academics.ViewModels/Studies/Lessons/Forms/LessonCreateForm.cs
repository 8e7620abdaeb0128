/*
 * Adds the discipline and campaign ids a new lesson is attached to on top of the lesson update
 * fields. Printing, hashing and equality first run the LessonUpdateForm versions and then include
 * both ids, so two forms match only when every update field and both ids match.
 */
using galneTra.Platform.Standard.Models.Identifier;
using System.Text;

#pragma warning disable CS1591

namespace galneTra.Academics.ViewModels.Studies.Lessons.Forms;

public record LessonCreateForm : LessonUpdateForm, IEquatable<LessonCreateForm>
{
    private Id disciplineId;
    private Id campaignId;

    public Id DisciplineId { get => disciplineId; set => disciplineId = value; }

    public Id CampaignId { get => campaignId; set => campaignId = value; }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("LessonCreateForm");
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

        builder.Append("DisciplineId = ");
        builder.Append(disciplineId.ToString());
        builder.Append(", CampaignId = ");
        builder.Append(campaignId.ToString());
        return true;
    }

    public override int GetHashCode()
    {
        // Each step multiplies the running hash by -1521134295 and adds the next member's hash,
        // folding in base, disciplineId and campaignId in that fixed order.
        return (((base.GetHashCode() * -1521134295
            + EqualityComparer<Id>.Default.GetHashCode(disciplineId)) * -1521134295))
            + EqualityComparer<Id>.Default.GetHashCode(campaignId);
    }

    public virtual bool Equals(LessonCreateForm? other)
    {
        // other is dereferenced only after base.Equals has passed, so a null other must already be
        // rejected by the base comparison.
        return (object)this == other || (((base.Equals((LessonUpdateForm?)other)
            && EqualityComparer<Id>.Default.Equals(disciplineId, other!.disciplineId))
            && EqualityComparer<Id>.Default.Equals(campaignId, other.campaignId)));
    }

    protected LessonCreateForm(LessonCreateForm original)
        : base(original)
    {
        // Both ids are copied here, so with-expressions keep the lesson's discipline and campaign.
        disciplineId = original.disciplineId;
        campaignId = original.campaignId;
    }

    public LessonCreateForm() { }
}
