/*
 * Defines one multiple-choice question with its text, number, total points, grading and response
 * settings, and an optional discipline. It links to answer choices (Sets), student Responses,
 * lessons and tests. Configure declares only the Sets and Responses links, and the others follow
 * conventions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations;

public class QcmQuestion(
) : RootEntity<QcmQuestion>(
)
{
    #region Propreties
    public long? DisciplineId { get; set; }
    public string? QuestionText { get; set; }
    public string? QuestionGroup { get; set; }
    public string? QuestionNumber { get; set; }
    public double TotalPoint { get; set; }
    public GradeMethod GradeMethod { get; set; }
    public ReponseType ResponseType { get; set; }

    /// <summary>
    /// The attribute binds this navigation to the nullable DisciplineId, so a question may have no
    /// discipline.
    /// </summary>
    [ForeignKey( nameof( DisciplineId ) )]
    public virtual Discipline? Discipline { get; set; }


    public virtual ICollection<QuestionSet> Sets { get; set; } =
        new HashSet<QuestionSet>(
        );
    public virtual ICollection<Response> Responses { get; set; } =
        new HashSet<Response>(
        );

    public virtual ICollection<Lesson> Lessons { get; set; } =
        new HashSet<Lesson>(
        );

    /// <summary>
    /// Together with QcmTest.Questions, this forms a many-to-many relationship whose join table is
    /// created by convention.
    /// </summary>
    public virtual ICollection<QcmTest> QcmTests { get; set; } =
        new HashSet<QcmTest>();

    #endregion

    #region

    public override void Configure(EntityTypeBuilder<QcmQuestion> builder)
    {
        // QuestionSet.Configure describes this same link and adds its NoAction delete rule, so
        // both sides must name the same navigations.
        builder.HasMany(e => e.Sets)
               .WithOne(e => e.Question);
        builder.HasMany(e => e.Responses)
               .WithOne(e => e.Question);
    }

    #endregion
}
