/*
 * Declares an empty view model class with no members or state.
 */
namespace galneTra.UI.Desktop.Views.Licensing;

public class BuyLicenseViewModel
{
}
