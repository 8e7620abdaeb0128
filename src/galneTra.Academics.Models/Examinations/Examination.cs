using galneTra.Academics.Models.Schedules;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Examinations;

/// <summary>
/// Represents an examination that can be scheduled, managed, or published within the system.
/// </summary>
/// <remarks>An Examination encapsulates information about a specific test or assessment, including its
/// identification, description, and publication state. Examinations may be associated with one or more
/// schedules, allowing them to be organized or administered as part of broader assessment plans. Use this type to
/// represent exam entities when working with scheduling, reporting, or user-facing exam management
/// features.</remarks>
public class Examination : RootEntity<Examination>, IHaveName, IHaveDescription, IHavePublished, IHaveDraft
{
    /// <summary>
    /// Gets or sets the name associated with this instance.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets the descriptive text associated with the item.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// Gets or sets the value indicating whether the item is currently in draft status.
    /// </summary>
    public bool IsDraft { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the entity has been published.
    /// </summary>
    public bool IsPublished { get; set; }
    /// <summary>
    /// Gets or sets the report model associated with this instance.
    /// </summary>
    public virtual ExaminationReportModel? ReportModel { get;set; }
    /// <summary>
    /// Gets or sets the collection of schedules associated with the current entity.
    /// </summary>
    public virtual ObservableHashSet<Schedule> Schedules { get; set; } = [];
}
