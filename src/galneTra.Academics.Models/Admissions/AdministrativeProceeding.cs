/*
 * Holds a proceeding's group and campaign keys, its name, number and description, a processing
 * state, its steps and an optional date range. The NotMapped attribute excludes the class from the
 * Entity Framework Core model by convention.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using EFC = Microsoft.EntityFrameworkCore;
using PS = galneTra.Platform.Standard;

namespace galneTra.Academics.Models.Admissions;
[NotMapped]
public class AdministrativeProceeding : IDateRange
{
	public long GroupId { get; set; }

	public long CampaignId { get; set; }
	public string Name { get; set; }

	public string Number { get; set; }
	public string Description { get; set; }

	public PS.Models.Processing.ActionState State { get; set; }
	public virtual EFC.ChangeTracking.ObservableHashSet<ProceedingStep> Items { get; set; } = [];
	public DateTimeOffset? StartOn { get; set; }
	public DateTimeOffset? EndsOn { get; set; }
}
