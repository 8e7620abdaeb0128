/*
 * Sets the layout of an examination report, with flags for school logo, background graphic and
 * footer, an optional term, and the disciplines and activities it covers.
 */
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Models.Utils;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations;

public class ExaminationReportModel(
) : RootEntity<ExaminationReportModel>(
), IHaveName
{
    #region Properties
    public string? Name { get; set; }
    public bool ShowSchoolLogo { get; set; }
    public bool ShowBackgroundGraphic { get; set; }
    public bool ShowFooter { get; set; }

    #endregion

    #region Navigation Properties
    public virtual Term? Term { get; set; }

    /// <summary>
    /// Both collections start empty, so a new layout covers nothing until items are added.
    /// </summary>
    public virtual ICollection<Discipline> Disciplines { get; set; } =
        new HashSet<Discipline>();

    public virtual ICollection<Activity> Activities { get; set; } =
        new HashSet<Activity>();

    #endregion

}
