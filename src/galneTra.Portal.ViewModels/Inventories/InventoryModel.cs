/*
 * Inventory read model, identical so far to the create form it extends.
 */
using galneTra.Portal.ViewModels.Inventories.Forms;

namespace galneTra.Portal.ViewModels.Inventories;

public record class InventoryModel : InventoryCreateForm
{
    protected InventoryModel(InventoryModel original) : base(original) { }

    public InventoryModel() { }
}
