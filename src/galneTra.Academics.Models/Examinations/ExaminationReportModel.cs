using galneTra.Academics.Models.Studies;
using galneTra.Platform.Models.Organizations.Campaigns;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Academics.Models.Examinations;

/// <summary>
/// Represents a report model for examinations, including configuration for disciplines and activities associated with a
/// term, as well as display options for the report layout.
/// </summary>
public class ExaminationReportModel : RootEntity<ExaminationReportModel>, IHaveName
{
    /// <summary>
    /// Gets or sets the name of the entity.
    /// </summary>
    public string? Name { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the school logo will be displayed in examination reports.
    /// </summary>
    public bool ShowSchoolLogo { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether a background graphic will be displayed in examination reports.
    /// </summary>
    public bool ShowBackgroundGraphic { get; set; }
    /// <summary>
    /// Gets or sets a value indicating whether the footer will be displayed in a report or document.
    /// </summary>
    public bool ShowFooter { get; set; }
    /// <summary>
    /// Gets or sets the term associated with this operation.
    /// </summary>
    public virtual Term? Term { get; set; }
    /// <summary>
    /// Gets or sets the collection of disciplines associated with the current object.
    /// </summary>
    public virtual ObservableHashSet<Discipline> Disciplines { get; set; } = [];
    /// <summary>
    /// Gets or sets the collection of activities associated with the current object.
    /// </summary>
    public virtual ObservableHashSet<Activity> Activities { get; set; } = [];
}
