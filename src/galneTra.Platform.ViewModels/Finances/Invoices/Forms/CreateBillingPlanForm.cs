/*
 * Extends the billing-plan update form with the identifiers of the owning group and campaign and a
 * list of item create forms, so a new plan and its items can be sent together. The constructor
 * sets only Items, and GroupId and CampaignId stay unset until a caller assigns them.
 */
using System.Collections.ObjectModel;

using Humanizer;

using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Finances.InvoiceItems.Forms;

namespace galneTra.Platform.ViewModels.Finances.Invoices.Forms;

/**
 * <summary>
 *  Represents a form for creating an billing plan.
 * </summary>
 */
public record CreateBillingPlanForm : UpdateBillingPlanForm
{
    /**
     * <summary>
     *  The unique identifier of the group which has this
     *  billing plan.
     * </summary>
     */
    public Id GroupId { get; set; }

    /**
     * <summary>
     *  The unique identifier of the campaign which has this
     *  billing plan.
     * </summary>
     */
    public Id CampaignId { get; set; }

    /**
     * <summary>
     *  The list of invoices (buying groups) which are on
     *  this campaign.
     * </summary>
     *
     * <remarks>
     *  This is optional, if not provided, the campaign will
     *  be created empty (i.e. without buying groups).
     * </remarks>
     */
    public ObservableCollection<CreateInvoiceItemForm> Items { get; set; }

    /**
     * <summary>
     *  Initializes a new instance of the CreateBillingPlanForm class.
     * </summary>
    */
    public CreateBillingPlanForm() : base()
    {
        // An empty collection means a plan with no items gives an empty list rather than null, and
        // a bound view sees items as they are added.
        Items = new();
    }
}
