/*
 * Holds the editable fields of one invoice item, each stored through Model's Get and Set. The
 * create form and InvoiceItemModel inherit every property declared here, so a change to this
 * record reaches both of them.
 */
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;

/**
 * <summary>
 *  Represents a form for updating an invoice item (buying group). 
 * </summary>
*/
public record UpdateInvoiceItemForm : Model, IHaveDescription, IHaveName
{
    /**
     * <summary>
     *  The name of the invoice item.
     * </summary>
     */
    public String Name
    {
        get => Get<String>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The description of the invoice item.
     * </summary>
     */
    public String Description
    {
        get => Get<String>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The person or the institution.
     * </summary>
     */
    public String Owner
    {
        get => Get<String>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The number of items being ordered.
     *
     * <remarks>
     *  This is of type nullable because xamarin will not
     *  be able to set the default value.
     * </remarks>
     */
    public Int32? Quantity
    {
        // Quantity and DueOn are nullable, so an unfilled form carries null rather than zero or
        // DateTime.MinValue, and readers must treat null as not given.
        get => Get<Int32?>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The amount of money to charge for the item.
     * </summary>
     */
    public MoneyModel Amount
    {
        // Nothing here ties Amount to UnitCost or Quantity, so Amount is never checked against
        // their product.
        get => Get<MoneyModel>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The due date for the invoice item.
     *  I.e. when the invoice item is expected to be paid by.
     * </summary>
     */
    public DateTime? DueOn
    {
        get => Get<DateTime?>();
        set => Set(value);
    }
}
