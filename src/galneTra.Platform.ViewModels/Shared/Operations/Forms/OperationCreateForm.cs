using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.ViewModels.Shared.Operations.Forms;

/// <summary>
/// Represents a form for creating an operation, encapsulating all required details
/// for defining and managing an asynchronous task or service.
/// </summary>
public record OperationCreateForm : OperationUpdateForm
{
    /// <summary>
    /// Gets or sets the name of the operation.
    /// This property specifies a descriptive name for the operation
    /// to help identify its purpose or functionality. 
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier of the entity associated with the operation.
    /// This property represents the ID that links the operation to a specific primary entity
    /// associated with the operation, such as the target business process or resource.
    /// </summary>
    public Id EntityId { get; set; }

    /// <summary>
    /// Gets or sets the type of entity associated with the operation.
    /// This property specifies a categorical identifier for the entity
    /// tied to the operation.
    /// </summary>
    public EntityKind Entity { get; set; }

    /// <summary>
    /// Gets or sets the state of the action associated with the operation.
    /// This property defines the current state of the action, such as its progress,
    /// readiness, or other execution-specific information.
    /// </summary>
    public ActionState State { get; set; }

    /// <summary>
    /// Gets or sets the maximum number of steps that should be performed during the operation.
    /// This property specifies the upper limit for the number of steps in a sequence
    /// or process managed by the operation. If set to null, no maximum limit is enforced.
    /// </summary>
    public int? MaxSteps { get; set; }

    /// <summary>
    /// Gets or sets the current step of the operation.
    /// This property represents the specific step being executed within the operation's sequence of steps.
    /// If set to null, it indicates that the step is not applicable or has not been initialized.
    /// </summary>
    public int? Step { get; set; }

    /// <summary>
    /// Gets or sets the name of the step.
    /// This property provides a descriptive name for the operation or stage
    /// within the broader process to enhance readability and context.
    /// </summary>
    public string? StepName { get; set; }

}
