/*
 * Create form adding nothing to the inventory update form; copying chains to it.
 */
namespace galneTra.Portal.ViewModels.Inventories.Forms;

public record class InventoryCreateForm : InventoryUpdateForm
{
    protected InventoryCreateForm(InventoryCreateForm original) : base(original) { }

    public InventoryCreateForm() { }
}
