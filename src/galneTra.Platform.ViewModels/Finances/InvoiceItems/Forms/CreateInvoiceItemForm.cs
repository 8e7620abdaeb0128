/*
 * Adds the values needed only when an invoice item is created: an optional plan and student
 * identifier, a unit cost and a discount. The identifiers are plain auto-properties, while the
 * money values go through Model's Get and Set like the inherited fields; InvoiceItemModel derives
 * from this record.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;

/**
 * <summary>
 *  Represents a form for creating an invoice item (buying group). 
 * </summary>
*/
public record CreateInvoiceItemForm : UpdateInvoiceItemForm
{
    /**
     * <summary>
     *  The plan template.
     * </summary>
     */
    public Id? PlanId { get; set; }

    /**
     * <summary>
     *  The unique identifier of the student the item is for.
     * </summary>
    */
    public Id? StudentId { get; set; }

    /**
     * <summary>
     *  The unit cost of the item.
     * </summary>
     */
    public MoneyModel UnitCost
    {
        get => Get<MoneyModel>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The amount of money to deduct from the invoice.
     */
    public MoneyModel Discount
    {
        get => Get<MoneyModel>();
        set => Set(value);
    }

    /**
     * <summary>
     *  Initializes an instance of the CreateInvoiceItemForm class.
    */
    public CreateInvoiceItemForm() : base() { }
}
