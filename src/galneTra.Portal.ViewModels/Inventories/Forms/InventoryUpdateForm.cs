/*
 * Empty inventory update form over Model; its protected copy constructor serves record
 * with-expressions and cloning.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Portal.ViewModels.Inventories.Forms;

public record class InventoryUpdateForm : Model
{
    protected InventoryUpdateForm(InventoryUpdateForm original) : base(original) { }

    public InventoryUpdateForm() { }
}
