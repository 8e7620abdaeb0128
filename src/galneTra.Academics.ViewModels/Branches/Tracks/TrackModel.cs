/*
 * Extends the track creation form into a full view of a track, with staff, student, group and
 * discipline counts, model-typed education system and groups, and entrance rules. PrintMembers
 * runs through TrackUpdateForm, then TrackCreateForm, then this record, so the text lists each
 * level's members in that order.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Admissions.EntranceRules;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Academics.ViewModels.Branches.Tracks.Forms;

namespace galneTra.Academics.ViewModels.Branches.Tracks;

public record TrackModel : TrackCreateForm
{
    public int StaffsCount { get; set; }

    public int StudentsCount { get; set; }

    /// <summary>
    /// A plain value set from outside; nothing here keeps it equal to Groups.Count.
    /// </summary>
    public int GroupsCount { get; set; }

    public int DisciplinesCount { get; set; }

    /// <summary>
    /// Hides TrackCreateForm's EducationSystem, and the next property hides its Groups the same
    /// way. Code typed as a base form sees those other properties, and the printed text shows
    /// EducationSystem three times and Groups twice, once per level.
    /// </summary>
    public EducationSystemModel? EducationSystem { get; set; }

    public ObservableCollection<GroupModel> Groups { get; set; } = new();

    public ObservableCollection<EntranceRuleModel> Rules { get; set; } = new();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("TrackModel");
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

        builder.Append("StaffsCount = ");
        builder.Append(StaffsCount.ToString());
        builder.Append(", StudentsCount = ");
        builder.Append(StudentsCount.ToString());
        builder.Append(", GroupsCount = ");
        builder.Append(GroupsCount.ToString());
        builder.Append(", DisciplinesCount = ");
        builder.Append(DisciplinesCount.ToString());
        builder.Append(", EducationSystem = ");
        builder.Append((object?)EducationSystem);
        builder.Append(", Groups = ");
        builder.Append(Groups);
        builder.Append(", Rules = ");
        builder.Append(Rules);
        return true;
    }
}
