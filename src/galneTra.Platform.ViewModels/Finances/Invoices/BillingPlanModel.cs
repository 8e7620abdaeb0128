/*
 * Billing plan view that extends the creation form with an enrollment count, the linked campaign,
 * student, staff and group, and the total and paid amounts. The remaining amount is derived from
 * those two amounts and never stored.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Branches.Groups;
using galneTra.Platform.ViewModels.Campaigns.Campaigns;
using galneTra.Platform.ViewModels.Finances.BillInvoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Students;

namespace galneTra.Platform.ViewModels.Finances.Invoices;

/// <summary>
/// Represents a view model for a billing plan.
/// </summary>
public record BillingPlanModel : CreateBillingPlanForm
{
    /// <summary>
    /// Represents the number of enrollments count.
    /// </summary>
    public int EnrollmentsCount { get; set; }
    
    /// <summary>
    /// Represents the campaign.
    /// </summary>
    public CampaignModel? Campaign { get; set; }
    
    /// <summary>
    /// Represents the student.
    /// </summary>
    public StudentModel? Student { get; set; }
    
    /// <summary>
    /// Represents the staff.
    /// </summary>
    public StaffModel? Staff { get; set; }
    
    /// <summary>
    /// Represents the group.
    /// </summary>
    public GroupModel? Group { get; set; }
    
    public MoneyModel? Amount { get; set; }
    
    public MoneyModel? PaidAmount { get; set; }

    /// <summary>
    /// Computed on every read with MoneyModel's subtraction operator. For example, an Amount of 500
    /// and a PaidAmount of 200 give 300. To change it, set Amount or PaidAmount.
    /// </summary>
    public MoneyModel? RemainedAmount 
        => Amount - PaidAmount;

    /// <summary>
    /// The new keyword hides the base form's Items, so code holding this object as
    /// CreateBillingPlanForm sees the base collection instead.
    /// </summary>
    public new ObservableCollection<InvoiceItemModel> Items { get; set; }

    /// <summary>
    /// The constructor starts Items as an empty collection, so a new instance never has null Items.
    /// </summary>
    public BillingPlanModel()
        => Items = new();
}
