using galneTra.Academics.ViewModels.Branches.GradingSystems;
using galneTra.Academics.ViewModels.Evaluations.Marks.Forms;
using galneTra.Academics.ViewModels.Scheduling.Schedules;
using galneTra.Academics.ViewModels.Studies;
using galneTra.Academics.ViewModels.Studies.Disciplines;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace galneTra.Academics.ViewModels.Evaluations.Marks;

/// <summary>
/// Represents a student's academic score record for a
/// assessment or exam within a specific discipline and track.
/// </summary>
public record MarkModel : MarkCreateForm, IHaveFullName, IHaveOptionalPhoto
{
    #region Properties

    /// <summary>
    /// Identifier of the staff member who recorded the score.
    /// </summary>
    [JsonProperty("staffId", Order = 1)]
    public Id StaffId { get; set; } = default!;

    /// <summary>
    /// Identifier of the discipline in which the score belongs.
    /// </summary>
    [JsonProperty("disciplineId", Order = 2)]
    public Id DisciplineId { get; set; } = default!;

    /// <summary>
    /// Identifier of the track under the discipline to which this score applies.
    /// </summary>
    [JsonProperty("pathId", Order = 3)]
    public Id TrackId { get; set; } = default!;

    /// <summary>
    /// Identifier of the assessment or exam motif category this score is linked to.
    /// </summary>
    [JsonProperty("activityId", Order = 4)]
    public Id ActivityId { get; set; } = default!;

    /// <summary>
    /// Identifier of the photo associated with this score.
    /// </summary>
    [JsonProperty("photoId", Order = 5)]
    public Id? PhotoId { get; set; }

    /// <summary>
    /// Group label. A common group name attributed to this score.
    /// </summary>
    [JsonProperty("group", Order = 6)]
    public string? Group { get; set; }

    /// <summary>
    /// Weight score value representation as factor value.
    /// </summary>
    [JsonProperty("weight", Order = 7)]
    public int Weight { get; set; }

    /// <summary>
    /// Weight score value representation as formatted value.
    /// </summary>
    [JsonProperty("weightString", Order = 8)]
    public string WeightString { get; set; } = default!;

    /// <summary>
    /// Score value representation as formatted value.
    /// </summary>
    [JsonProperty("score", Order = 9)]
    public string ScoreString { get; set; } = default!;

    /// <summary>
    /// Passing score representation as formatted value.
    /// </summary>
    [JsonProperty("maxString", Order = 10)]
    public string MaxString { get; set; } = default!;

    /// <summary>
    /// Grading representation of a result in .NET color name, if applicable.
    /// </summary>
    [JsonProperty("passedColor", Order = 10)]
    public string PassedColor { get; set; } = default!;

    /// <summary>
    /// Date when the exam is held.
    /// </summary>
    [JsonProperty("examDate", Order = 11)]
    public DateTimeOffset ExamDate { get; set; }

    /// <summary>
    /// Date of correction.
    /// </summary>
    [JsonProperty("correctDate", Order = 12)]
    public string? CorrectDate { get; set; }

    /// <summary>
    /// The corrector.
    /// </summary>
    [JsonProperty("corrector", Order = 13)]
    public string? Corrector { get; set; }

    /// <summary>
    /// Union of given name(s) and last name of the person attributed to the score.
    /// </summary>
    [JsonProperty("fullName", Order = 14)]
    public string FullName { get; set; } = default!;

    /// <summary>
    /// Grading representation of the score in .NET color name, if applicable.
    /// </summary>
    [JsonProperty("color", Order = 15)]
    public string Color { get; set; } = default!;

    /// <summary>
    /// The discipline to which the score relates.
    /// </summary>
    [JsonProperty("discipline", Order = 16)]
    public DisciplineModel Discipline { get; set; } = default!;

    /// <summary>
    /// A planned scheduling for an produced occurrence of held evaluation.
    /// </summary>
    [JsonProperty("schedule", Order = 20)]
    public virtual ScheduleModel? Schedule { get; set; }

    /// <summary>
    /// Maximum grade permitted to the assessment or exam.
    /// </summary>
    [JsonProperty("max", Order = 17)]
    public double Max { get; set; }

    /// <summary>
    /// Grading representation of the score in predefined values; either percentile or alphabetical.
    /// </summary>
    [JsonProperty("repr", Order = 18)]
    public GradeRepresentation Representation { get; set; }

    /// <summary>
    /// Grading system used to grade a score.
    /// </summary>
    [JsonProperty("gradingSystem", Order = 19)]
    public GradingSystemModel GradingSystem { get; set; } = default!;

    #endregion
}

/// <summary>
/// Represents a student's academic rank and related performance information
/// within a specific study enrollment.
/// This model is typically used in reporting and academic performance
/// tracking modules where ranking and average results are calculated.
/// </summary>
public record StudentRank : Model, IDateRange, IDateRange<DateTimeOffset?>
{
    #region Properties

    /// <summary>
    /// Identifier of the study enrollment associated with the student's rank record.
    /// </summary>
    [JsonProperty("enrollmentId", Order = 1)]
    public Id EnrollmentId { get; set; } = default!;

    /// <summary>
    /// Name of the group or scope (for example, class, section, or program) used when ranking students.
    /// This allows rankings to be grouped under specific parts of the enrollment or educational structure.
    /// </summary>
    [JsonProperty("group", Order = 2)]
    public string? Group { get; set; }

    /// <summary>
    /// Total number of students considered in the ranking calculation.
    /// This is typically the number of students within the same enrollment, or group scope.
    /// </summary>
    [JsonProperty("total", Order = 3)]
    public int TotalStudents { get; set; }

    /// <summary>
    /// Student's position or rank position within the defined scope.
    /// </summary>
    [JsonProperty("rank", Order = 4)]
    public int Rank { get; set; }

    /// <summary>
    /// Student's overall average score or performance result.
    /// </summary>
    [JsonProperty("avg", Order = 5)]
    public string Avg { get; set; } = default!;

    /// <summary>
    /// Grading representation of the score in .NET color name, if applicable.
    /// </summary>
    [JsonProperty("color", Order = 6)]
    public string Color { get; set; } = default!;

    /// <summary>
    /// Average score obtained during the first term (for example, the first semester or first trimester).
    /// This may be used for comparison across different academic periods.
    /// </summary>
    [JsonProperty("avgFirst", Order = 7)]
    public string? AvgFirst { get; set; }

    /// <summary>
    /// Average score obtained during the last term (for example, the second semester or last trimester).
    ///  This helps track performance changes between terms.
    /// </summary>
    [JsonProperty("avgLast", Order = 8)]
    public string? AvgLast { get; set; }

    /// <summary>
    /// Class-level average score used for comparison or statistical benchmarking.
    /// </summary>
    [JsonProperty("avgClass", Order = 9)]
    public string? AvgClass { get; set; }

    /// <summary>
    /// Grading representation used when computing and presenting the student's academic results.
    /// Common representations include percentile, alphabetical, or numeric grading scales.
    /// </summary>
    [JsonProperty("repr", Order = 10)]
    public GradeRepresentation Representation { get; set; } = default!;

    /// <summary>
    /// Method used to calculate the student's average grade.
    /// This determines how different evaluations, subjects, or periods contribute to the final average.
    /// </summary>
    [JsonProperty("avgMethod", Order = 11)]
    public GradeAverageMethod AverageMethod { get; set; }

    /// <summary>
    /// Ending limit of the interval.
    /// </summary>
    [JsonProperty("endsOn", Order = 19)]
    public DateTimeOffset? EndsOn
    {
        // The getter returns the stored value unchanged, so a null end comes back as null and
        // callers must handle an interval with no ending limit.
        get => endsOn;
        // The init accessor lets the end be set only in an object initializer or a
        // with-expression, so a rank's interval cannot change after it is built, unlike the other
        // properties of this record, which have ordinary setters.
        init
        {
            // The value is stored as given, with no check against StartOn, so an end earlier than
            // the start is accepted and kept as is.
            endsOn = value;
        }
    }
    /// <summary>
    /// Being readonly, this field can be assigned only during construction or initialization. A
    /// with-expression copies it into the new record, so a copy keeps the original end unless the
    /// initializer sets EndsOn again.
    /// </summary>
    private readonly DateTimeOffset? endsOn;

    /// <summary>
    /// Starting date for the data.
    /// </summary>
    [JsonProperty("startOn", Order = 20)]
    public DateTimeOffset? StartOn
    {
        // A null start is returned as null, so the interval may have no starting limit and readers
        // must not assume a value is present.
        get => startOn;
        // Init-only for the same reason as EndsOn: the start of the interval is fixed once the
        // record has been initialized, including when it is filled from JSON during
        // deserialization.
        init
        {
            // No ordering or range rule is applied here, so StartOn and EndsOn are independent and
            // any pairing of the two, including both null, is kept.
            startOn = value;
        }
    }
    /// <summary>
    /// This readonly backing field is copied by with-expressions like the end field, so copying a
    /// rank to change other values keeps the same start date.
    /// </summary>
    private readonly DateTimeOffset? startOn;

    #endregion
}

/// <summary>
/// Represents a student's academic transcript,
/// aggregating scores for a specific enrollment and term period.
/// </summary>
public record Transcript : Model
{
    #region Properties

    /// <summary>
    /// Academic term or period label for the transcript (e.g., "Semester 1 2025/2026").
    /// </summary>
    [JsonProperty("libel", Order = 1)]
    public string? Libel { get; set; }

    /// <summary>
    /// Timeframe descriptor (e.g., name or label of a study term).
    /// </summary>
    [JsonProperty("term", Order = 2)]
    public string? TermTime { get; set; }

    /// <summary>
    /// Calculated average grade for the term.
    /// </summary>
    [JsonProperty("avg", Order = 3)]
    public string? Average { get; set; }

    /// <summary>
    /// Collection of individual score records contributing to this transcript.
    /// </summary>
    [JsonProperty("marks", Order = 4)]
    public HashSet<MarkModel> Marks { get; set; } = [];

    #endregion
}
