/*
 * Bundles a track's name and education system with its groups as full GroupModel records, for
 * showing a track together with its groups. ToString prints the base Model's members first, then
 * Name, EducationSystem and Groups.
 */
using System.Collections.ObjectModel;
using System.Text;
using galneTra.Academics.ViewModels.Branches.EducationSystems;
using galneTra.Academics.ViewModels.Branches.Groups;
using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Branches.Tracks;

public record TrackGroupsModel : Model
{
    public string? Name { get; set; }

    public EducationSystemModel? EducationSystem { get; set; }

    public ObservableCollection<GroupModel> Groups { get; set; } = new();

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("TrackGroupsModel");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Adds ", " only when the base printed something, so an empty base leaves no leading comma.
    /// </summary>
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
        builder.Append(", Groups = ");
        // Appends the collection's type name from its ToString, not the groups it holds.
        builder.Append(Groups);
        return true;
    }
}
