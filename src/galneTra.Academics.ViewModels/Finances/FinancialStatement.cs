#region Namespaces

using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Academics.ViewModels.Students;
using System;
using System.Collections.ObjectModel;

#endregion

namespace galneTra.Academics.ViewModels.Finances {
  /// <summary>
  /// Represents the financial statement, including its name, description, timing, amounts, and associated records.
  /// </summary>
  /// <remarks>Use this type to track and summarize financial information for a specific student, staff member,
  /// campaign, or school. Properties such as Amount, AmountPaid, and AmountDue enable precise management of payments
  /// and balances. The Records collection allows for detailed tracking of related transactions or entries.</remarks>
  public record FinancialStatement
    : Platform.Standard.Models.Model,
      IDateRange,
      IHaveName,
      IHaveDescription {
    /// <summary>
    /// Gets or sets the name associated with the object.
    /// </summary>
    public string?                                            Name                    { get; set; }
    /// <summary>
    /// Gets or sets the description text associated with the object.
    /// </summary>
    public string?                                            Description             { get; set; }
    /// <summary>
    /// Gets or sets the date and time, including offset, at which the event or process starts or has started.
    /// </summary>
    public DateTimeOffset?                                    StartOn                 { get; set; }
    /// <summary>
    /// Gets or sets the date and time when the event or process ends.
    /// </summary>
    public DateTimeOffset?                                    EndsOn                  { get; set; }
    /// <summary>
    /// Gets or sets the total monetary amount as recorded in the model.
    /// </summary>
    public MoneyModel?                                        Amount                  { get; set; }
    /// <summary>
    /// Gets or sets the monetary amount that has been paid.
    /// </summary>
    public MoneyModel?                                        AmountPaid              { get; set; }
    /// <summary>
    /// Gets the outstanding amount that remains to be paid.
    /// </summary>
    public MoneyModel?                                        AmountDue               => Amount - AmountPaid;
    /// <summary>
    /// Gets or sets the current progress or rank for the item, represented as a value between 0.0 and 1.0.
    /// </summary>
    /// <remarks>The Advancement property indicates the proportion of completion or status achieved. A
    /// value of 1.0 typically means the end or maximum progress has been reached.</remarks>
    public double?                                            Advancement             { get; set; }
    /// <summary>
    /// Gets or sets the campaign model associated with the object.
    /// </summary>
    public CampaignModel?                                     Campaign                { get; set; }
    /// <summary>
    /// Gets or sets the school model associated with this instance.
    /// </summary>
    public SchoolModel?                                       School                  { get; set; }
    /// <summary>
    /// Gets or sets the student associated with this instance.
    /// </summary>
    public StudentModel?                                      Student                 { get; set; }
    /// <summary>
    /// Gets or sets the staff member associated with this object.
    /// </summary>
    public StaffModel?                                        Staff                   { get; set; }
    /// <summary>
    /// Gets or sets the collection of records associated with this instance.
    /// </summary>
    public ObservableCollection<InvoiceModel>                 Records                 { get; set; } = [];
  }
}
