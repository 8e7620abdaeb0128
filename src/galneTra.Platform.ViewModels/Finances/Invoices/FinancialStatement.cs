using System.Collections.ObjectModel;
using galneTra.Platform.Models.Economat.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.Platform.ViewModels.Finances.Invoices;

/// <summary>
/// Represents a financial statement.
/// </summary>
public record FinancialStatement : Standard.Models.Model,
    IDateRange, IDateRange<DateTimeOffset?>, IHaveName, IHaveDescription
{
    /// <summary>
    /// Represents the name.
    /// </summary>
    public string? Name { get; set; }
    
    /// <summary>
    /// Represents the description.
    /// </summary>
    public string? Description { get; set; }
    
    /// <summary>
    /// Represents the start date.
    /// </summary>
    public DateTimeOffset? StartOn { get; set; }

    /// <summary>
    /// Represents the end date.
    /// </summary>
    public DateTimeOffset? EndsOn { get; set; }

    /// <summary>
    /// Represents the amount.
    /// </summary>
    public MoneyModel Amount { get; set; }
    
    /// <summary>
    /// Represents the paid amount.
    /// </summary>
    public MoneyModel PaidAmount { get; set; }
    
    /// <summary>
    /// Represents the remained amount.
    /// </summary>
    public MoneyModel? RemainedAmount { get; set; }
    
    /// <summary>
    /// Represents the advancement.
    /// </summary>
    public double? Advancement { get; set; }
    
    /// <summary>
    /// Represents the campaign.
    /// </summary>
    public Campaigns.Campaigns.CampaignModel? Campaign { get; set; }
    
    /// <summary>
    /// Represents the school.
    /// </summary>
    public Schools.SchoolModel? School { get; set; }

    /// <summary>
    /// Represents the student.
    /// </summary>
    public Students.StudentModel? Student { get; set; }

    /// <summary>
    /// Represents the staff.
    /// </summary>
    public Hr.Staffs.StaffModel? Staff { get; set; }
    
    /// <summary>
    /// Represents the records.
    /// </summary>
    public ObservableCollection<InvoiceItems.InvoiceItemModel> Records { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FinancialStatement"/> class.
    /// </summary>
    public FinancialStatement()
        => Records = new();
}
