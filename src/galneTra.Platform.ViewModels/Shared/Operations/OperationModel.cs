using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Finance;
using galneTra.Platform.ViewModels.Security.Auditing;
using galneTra.Platform.ViewModels.Shared.Operations.Forms;
using System.Collections.ObjectModel;

namespace galneTra.Platform.ViewModels.Shared.Operations;

/// <summary>
/// Represents an operation model.
/// This class is used to encapsulate details and properties
/// related to an operation object such as its identifier, entity name, action name, state,
/// progress details, priority, timeout settings, retry logic, associated metadata, and results.
/// The model is derived from the <see cref="OperationCreateForm"/> class and augments it
/// with additional attributes to represent the operation's status and lifecycle more comprehensively.
/// </summary>
public record OperationModel : OperationCreateForm
{
    /// <summary>
    /// The Runner Entry Id that this process is associated with.
    /// </summary>
    public Id? RunnerEntryId { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier for the operation's associated cost.
    /// </summary>
    public Id? CostId { get; set; }

    /// <summary>
    /// Gets or sets the unique identifier for the payment associated with the operation.
    /// </summary>
    public Id? PaymentId { get; set; }

    /// <summary>
    /// Gets or sets a brief description or additional context about the operation.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// Gets or sets the name of the entity associated with the operation.
    /// </summary>
    public string? EntityName { get; set; }

    /// <summary>
    /// Gets or sets the name of the action being performed by the operation.
    /// </summary>
    public string? ActionName { get; set; }

    /// <summary>
    /// Gets or sets the name of the state associated with the operation.
    /// </summary>
    public string? StateName { get; set; }

    /// <summary>
    /// Gets or sets the progress percentage of the operation.
    /// </summary>
    public int? Percent { get; set; }

    /// <summary>
    /// Gets or sets the priority level of the operation, represented as an instance of <see cref="ActionPriority"/>.
    /// </summary>
    public ActionPriority? Priority { get; set; }

    /// <summary>
    /// Gets or sets the duration after which the operation times out.
    /// </summary>
    public TimeSpan? Timeout { get; set; }

    /// <summary>
    /// Gets or sets the delay duration before or between retries of the operation.
    /// </summary>
    public TimeSpan? Delay { get; set; }

    /// <summary>
    /// Gets or sets the number of retry attempts for the operation.
    /// </summary>
    public int? RetryCount { get; set; }

    /// <summary>
    /// Gets or sets the collection of labels associated with the operation.
    /// </summary>
    public IReadOnlyList<string>? Tags { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the operation is scheduled to start.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Gets or sets the date and time when the operation is scheduled to end.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }

    /// <summary>
    /// Gets or sets information about any errors that occurred during the execution of the operation.
    /// </summary>
    public Error? Error { get; set; }

    /// <summary>
    /// Gets or sets the cost associated with an operation.
    /// </summary>
    public MoneyModel? Cost { get; set; }

    /// <summary>
    /// Gets or sets the payment details associated with the operation.
    /// </summary>
    public PaymentModel? Payment { get; set; }

    /// <summary>
    /// Gets or sets the collection of database objects associated with the operation.
    /// </summary>
    public ObservableCollection<DbObjectModel> Items { get; set; } = new();
}
