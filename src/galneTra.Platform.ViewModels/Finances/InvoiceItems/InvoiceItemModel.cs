/*
 * Presents one invoice item for display by adding student and plan details, paid and remaining
 * money with their text forms, a paid percentage, academic details and instalment payments to the
 * create form. These extra values are plain auto-properties with no logic here. Whoever builds the
 * model must fill them and keep the money values and their strings in step. RemainedAmount and
 * Advancement are never computed from Amount and PaidAmount in this record.
 */
using System.Collections.ObjectModel;

using galneTra.Platform.ViewModels.Students;
using galneTra.Platform.ViewModels.Finances.Payments;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;
using galneTra.Platform.Models.Shared;

namespace galneTra.Platform.ViewModels.Finances.InvoiceItems;

/**
 * <summary>
 *  Represents an invoice item model.
 * </summary>
*/
public record InvoiceItemModel : CreateInvoiceItemForm, IHaveAcademicDetails
{
    /**
     * <summary>
     *  The student's name this invoice items is for.
    */
    public string StudentName { get; set; }

    /**
     * <summary>
     *  The name of the plan for this invoice item.
     */
    public string PlanName { get; set; }

    /**
     * <summary>
     *  The number of the student the invoice is for.
     */
    public string StudentNumber { get; set; }

    /**
     * <summary>
     *  The phone number of the student the invoice is for.
     */
    public string StudentContact { get; set; }

    /**
     * <summary>
     *  The amount already paid.
     */
    public MoneyModel? PaidAmount { get; set; }

    /**
     * <summary>
     *  The amount already paid (in string format.
     */
    public string? PaidAmountString { get; set; }

    /**
     * <summary>
     *  The remained amount.
     */
    public MoneyModel? RemainedAmount { get; set; }

    /**
     * <summary>
     *  The remained amount of money (in string format).
     */
    public string? RemainedAmountString { get; set; }

    /**
     * <summary>
     *  The amount of money (in string format).
     */
    public string? AmountString { get; set; }

    /**
     * <summary>
     *  The percentage of amount paid from the total amount.
     */
    public double? Advancement { get; set; }

    /**
     * <summary>
     *  The academic information of the student.
     */
    public AcademicDetails? Academics { get; set; }

    /**
     * <summary>
     *  Gets or sets the amount of money paid.
     */
    public new MoneyModel Amount
    {
        // This hides the base Amount with new instead of overriding it, so a caller holding the
        // object as UpdateInvoiceItemForm or CreateInvoiceItemForm reaches the base property, not
        // this one.
        get => Get<MoneyModel>();
        set => Set(value);
    }

    /**
     * <summary>
     *  The list of installments on this
     *  invoice item (buying group).
     */
    public ObservableCollection<PaymentModel> Installments { get; set; }

    /**
     * <summary>
     *  Initializes an instance of the InvoiceItemModel class.
     */
    public InvoiceItemModel() : base()
    {
        // An empty collection lets an item with no instalments bind and show an empty list instead
        // of null.
        Installments = new ObservableCollection<PaymentModel>();
    }
}
