/*
 * Describes an examination with draft and published flags, an optional report layout and its
 * schedules. With no Configure override, its links follow naming conventions.
 */
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.Models.Examinations;

public class Examination(

) : RootEntity<Examination>(
      ), IHaveName,
         IHaveDescription,
         IHavePublished,
         IHaveDraft
{
    #region properties
    public string? Name { get; set; }
    public string? Description { get; set; }
    public bool IsDraft { get; set; }
    public bool IsPublished { get; set; }
    #endregion

    #region Navigation Propertie
    public virtual ExaminationReportModel? ReportModel { get; set; }
    /// <summary>
    /// Starts as an empty set, so schedules can be added to a new examination without a null check.
    /// </summary>
    public virtual ICollection<Schedule> Schedules { get; set; } = new HashSet<Schedule>();


    #endregion
}
