/*
 * Declares the reseller model with exactly the create form's members.
 */
using galneTra.Portal.ViewModels.Resellers.Forms;

namespace galneTra.Portal.ViewModels.Resellers;

public record ResellerModel : ResellerCreateForm;
