/*
 * Empty base for operation forms; it adds nothing to the base model.
 */
namespace galneTra.Platform.ViewModels.Shared.Operations.Forms;

public record UpdateOperationForm 
	: Standard.Models.Model
{
}
