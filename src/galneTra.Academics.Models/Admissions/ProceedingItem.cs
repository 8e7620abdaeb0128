/*
 * Describes one item of a proceeding step. It can be tied to a proceeding, a following step, an
 * education, an uploaded file or a payment. It also carries a listing order, required and
 * submitted flags, and a state. NotMapped keeps it out of the Entity Framework Core model by
 * convention.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.FileSystems;
using PS = galneTra.Platform.Standard;

namespace galneTra.Academics.Models.Admissions;

[NotMapped]
public class ProceedingItem : IListingOrder
{
	public long ProceedingStepId { get; set; }
	public long? ProceedingId { get; set; }
	/// <summary>
	/// Nullable, so an item need not lead to another step; NextStep is the matching navigation.
	/// </summary>
	public long? NextStepId { get; set; }
	public long? EducationId { get; set; }
	public long? FileId { get; set; }
	public long? PaymentId { get; set; }
	public string Name { get; set; }
	public string Description { get; set; }
	public bool IsRequired { get; set; }
	/// <summary>
	/// Nullable, so an item may have no position in a listing.
	/// </summary>
	public int? ListingOrder { get; set; }
	public bool IsSubmitted { get; set; }
	public PS.Models.Processing.ActionState State { get; set; }
	public virtual AdministrativeProceeding Proceeding { get; set; }
	public virtual ProceedingStep NextStep { get; set; }

	public virtual FileEntry File { get; set; }
	public virtual Payment Payment { get; set; }


}
