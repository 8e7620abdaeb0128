/*
 * Groups proceeding items under a group key with an optional listing order. ItemsOperator records
 * whether the items combine with And or Or. NotMapped keeps the class out of the EF Core model by
 * convention.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using EFC = Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Models.Admissions;
[NotMapped]
public class ProceedingStep : RootEntity<ProceedingStep>
{

	public long GroupId { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public int? ListingOrder { get; set; }
	public LogicalOperator ItemsOperator { get; set; }
	public virtual EFC.ChangeTracking.ObservableHashSet<ProceedingItem> Items { get; set; } = [];

}
