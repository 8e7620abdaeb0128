/*
 * Maps a subject taught to a class group, with its coefficient, requirement and enrollments. Group
 * and Discipline load automatically with every course, but enrollments do not.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Groups;

[Auditable]
public class Course : RootEntity<Course>, IHaveGroup, IHaveDescription, IHaveDiscipline
{
    /// <summary>
    /// Both keys are non-nullable, so every course needs an existing group and discipline, even
    /// though the navigations stay null until loaded.
    /// </summary>
    public long GroupId { get; set; }
    public long DisciplineId { get; set; }

    public string? Description { get; set; }
    public int Coefficient { get; set; }
    public Requirement Requirement { get; set; }
    public virtual ICollection<Enrollment> Enrollments { get; set; } = new HashSet<Enrollment>();

    [ForeignKey( nameof(GroupId) )]
    public virtual Group? Group { get; set; }

    [ForeignKey( nameof(DisciplineId) )]
    public virtual Discipline? Discipline { get; set; }

    public override void Configure(EntityTypeBuilder<Course> builder)
    {
        builder.Navigation(e => e.Group).AutoInclude();
        builder.Navigation(e => e.Discipline).AutoInclude();
    }
}
