using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Shared.Operations.Forms;

/// <summary>
/// Represents the form used to update an operation's details, including properties
/// required for setting or modifying attributes of an operation instance.
/// </summary>
public record OperationUpdateForm : Model;
