/*
 * An audited, school-scoped academic track that owns a set of groups and may point to an education
 * system. Its configuration keeps track numbers unique within each school rather than across all
 * schools. It also stops deletes from cascading to the groups and loads the education system with
 * every track.
 */
using System.ComponentModel.DataAnnotations;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Academics.Models.Groups;

[Auditable]
[Display(Name = "Track", Description = "A_track_is_a_specific_path_or_course_of_study_within_an_educational_program__designed_to_guide_students_towards_particular_academic_or_career_goals_", ResourceType = typeof(R))]
public class Track : Schools.SchoolEntity<Track>, IHaveName, IHaveNumber
{

    public long? EducationSystemId  { get; set; }
    public string? Description { get; set; }
    public string Name { get; set; }
    public string? Number { get; set; }
    public string? Faculty { get; set; }
    public string? Department { get; set; }
    public string? EntranceLevel { get; set; }

    public virtual EducationSystem EducationSystem { get; set; }
    /// <summary>
    /// The set is created up front, so a new track never has a null Groups collection.
    /// </summary>
    public virtual ObservableHashSet<Group> Groups { get; set; } = new();

    public override void Configure(EntityTypeBuilder<Track> builder)
    {
        // With NoAction, deleting a track does not remove its groups. The database refuses the
        // delete while groups still reference the track.
        builder.HasMany(e => e.Groups).WithOne(e => e.Track).OnDelete(DeleteBehavior.NoAction);
        // Any unique index on Number alone is removed, so the same number can appear in different
        // schools.
        builder.Metadata.RemoveIndex(builder.HasIndex(e => e.Number).IsUnique().Metadata.Properties);
        // Uniqueness is enforced on the pair instead, so a number can repeat across schools but
        // not within one.
        builder.HasIndex(e => new { e.SchoolId, e.Number }).IsUnique();
        // Every track query also loads its EducationSystem. This lets group mappings read the
        // study system without an explicit Include.
        builder.Navigation(e => e.EducationSystem).AutoInclude();
    }
}
