/*
 * Describes a new background operation: the entity it acts on, the action, its state and its step
 * progress. The update form it extends is empty, so every field is declared here.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Platform.ViewModels.Shared.Operations.Forms;

public record CreateOperationForm 
	: UpdateOperationForm
{
	public Id? EntityId { get; set; } = default;
	
	public int? MaxSteps { get; set; } = default;
	public int? Step { get; set; } = default;
	public string? StepName { get; set; } = default;

	public EntityKind Entity { get; set; }
	public EntityAction Action { get; set; }
	public ActionState State { get; set; }
}
