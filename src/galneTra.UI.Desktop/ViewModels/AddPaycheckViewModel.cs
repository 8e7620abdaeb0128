/*
 * Has no members beyond a parameterless constructor that does nothing.
 */
namespace galneTra.UI.Desktop.ViewModels
{
    public class AddPaycheckViewModel
    {
        public AddPaycheckViewModel()
        {

        }
    }

}
