using galneTra.Academics.Models.Studies;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Platform.Standard.Models.FileSystems;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Examinations;

/// <summary>
/// Represents a QCM (multiple-choice) examination or assessment instance.
/// </summary>
public class QcmTest : RootEntity<QcmTest>, IHaveName
{
    /// <summary>
    /// Gets or sets the identifier of the schedule associated with this item.
    /// </summary>
    public long ScheduleId { get; set; }
    /// <summary>
    /// Gets or sets the name associated with the item.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the entity operates in automated mode.
    /// </summary>
    public bool IsAutomated { get; set; }
    /// <summary>
    /// Gets or sets the associated schedule.
    /// </summary>
    public virtual Schedule? Schedule { get; set; }
    /// <summary>
    /// Gets or sets the collection of QCM questions included in this test.
    /// </summary>
    public virtual ObservableHashSet<QcmQuestion> Questions { get; set; } = [];
}

/// <summary>
/// Represents a single question within a QCM test, including its text, grouping, scoring, and optional discipline.
/// </summary>
public class QcmQuestion : RootEntity<QcmQuestion>
{
    /// <summary>
    /// Gets or sets the unique identifier for the discipline associated with the question.
    /// </summary>
    public long? DisciplineId { get; set; }
    /// <summary>
    /// Gets or sets the text of the question presented to the user.
    /// </summary>
    public string? QuestionText { get; set; }
    /// <summary>
    /// Gets or sets the group identifier or name used to categorize related questions.
    /// </summary>
    public string? QuestionGroup { get; set; }
    /// <summary>
    /// Gets or sets the question number associated with this item.
    /// </summary>
    public string? QuestionNumber { get; set; }
    /// <summary>
    /// Gets or sets the total number of points awarded for this item.
    /// </summary>
    public double TotalPoint { get; set; }
    /// <summary>
    /// Gets or sets the method used to determine the grade for the assessment.
    /// </summary>
    public GradeMethod GradeMethod { get; set; }
    /// <summary>
    /// Gets or sets the type of response expected from the user.
    /// </summary>
    public ReponseType ResponseType { get; set; }
    /// <summary>
    /// Gets or sets the discipline associated with this entity.
    /// </summary>
    [ForeignKey(nameof(DisciplineId))]
    public virtual Discipline? Discipline { get; set; }
    /// <summary>
    /// Gets or sets the collection of question sets associated with this QCM question.
    /// </summary>
    public virtual ObservableHashSet<QuestionSet> Sets { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of responses associated with this QCM question.
    /// </summary>
    public virtual ObservableHashSet<Response> Responses { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of lessons associated with this QCM question.
    /// </summary>
    public virtual ObservableHashSet<Lesson> Lessons { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of QCM tests associated with this question.
    /// </summary>
    public virtual ObservableHashSet<QcmTest> QcmTests { get; set; } = [];

    /// <summary>
    /// Configures the entity type for the QCM question, including navigation properties and relationships.
    /// </summary>
    /// <param name="builder">The builder to configure the entity type for <see cref="QcmQuestion"/>.</param>
    public override void Configure(EntityTypeBuilder<QcmQuestion> builder)
    {
        // Sets and Responses are one-to-many, keyed by QuestionId on each child. The relationship
        // for Sets is configured again in QuestionSet.Configure.
        builder.HasMany(e => e.Sets)
               .WithOne(e => e.Question);
        builder.HasMany(e => e.Responses)
               .WithOne(e => e.Question);
    }
}

/// <summary>
/// Represents a subset of options within a QCM question, which may include an illustration.
/// </summary>
public class QuestionSet : RootEntity<QuestionSet>, IHaveName
{
    /// <summary>
    /// Gets or sets the identifier of the QCM question to which this set belongs.
    /// </summary>
    public long QuestionId { get; set; }
    /// <summary>
    /// Gets or sets the name of this question set.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets the illustration file associated with this question set.
    /// </summary>
    public virtual FileEntry? Illustration { get; set; }
    /// <summary>
    /// Gets or sets the question to which this set belongs.
    /// </summary>
    public virtual QcmQuestion? Question { get; set; }
    /// <summary>
    /// Gets or sets the collection of responses in which this set was selected.
    /// </summary>
    public virtual ObservableHashSet<Response> Responses { get; set; } = [];

    /// <summary>
    /// Configures the entity model for the QuestionSet class, including its relationships and constraints, using the
    /// specified entity type builder.
    /// </summary>
    /// <param name="builder">The builder used to configure the entity type and apply configuration to the QuestionSet entity.</param>
    public override void Configure(EntityTypeBuilder<QuestionSet> builder)
    {
        // Here the foreign key sits on FileEntry, in its QuestionSetIllustration column, so each
        // file can illustrate at most one set.
        builder.HasOne(e => e.Illustration)
               .WithOne()
               .HasForeignKey<FileEntry>("QuestionSetIllustration")
               .IsRequired(false);
        // Many-to-many via a join table: one response can select several sets, and one set can
        // appear in many responses.
        builder.HasMany(e => e.Responses)
               .WithMany(e => e.SelectedSets);
        // NoAction means a question that still has sets cannot be deleted until those sets are
        // removed.
        builder.HasOne(e => e.Question)
               .WithMany(e => e.Sets)
               .OnDelete(DeleteBehavior.NoAction);
    }
}

/// <summary>
/// Represents a user's response to a QCM question.
/// </summary>
public class Response : RootEntity<Response>
{
    /// <summary>
    /// Gets or sets the unique identifier of the QCM question associated with this response.
    /// </summary>
    public long QuestionId { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier of the student associated with this response.
    /// </summary>
    public long StudentId { get; set; }
    /// <summary>
    /// Gets or sets the response string value.
    /// </summary>
    public string? ResponseString { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the response is true or false.
    /// </summary>
    public bool ResponseBool { get; set; }
    /// <summary>
    /// Gets or sets the QCM question associated with this response.
    /// </summary>
    public virtual QcmQuestion? Question { get; set; }
    /// <summary>
    /// Gets or sets the student associated with this response.
    /// </summary>
    public virtual Student? Student { get; set; }
    /// <summary>
    /// Gets or sets the collection of question sets selected in this response.
    /// </summary>
    public virtual ObservableHashSet<QuestionSet> SelectedSets { get; set; } = [];
}
