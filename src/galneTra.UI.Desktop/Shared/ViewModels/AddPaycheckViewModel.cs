/*
 * Declares a view-model class with no members or behavior.
 */
namespace galneTra.UI.Desktop.Shared.ViewModels;

public class AddPaycheckViewModel
{
}
