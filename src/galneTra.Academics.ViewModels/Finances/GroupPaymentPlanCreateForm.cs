using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances {
  /// <summary>
  /// Represents the data needed to create a new group-based payment plan, including identifiers and payment
  /// configuration details.
  /// </summary>
  /// <remarks>The GroupPaymentPlanCreateForm type encapsulates all required information to initiate a payment
  /// plan for a group, such as group and payment plan identifiers, as well as nested payment plan details. This type is
  /// typically used when submitting new payment plan requests to ensure all necessary data is provided for successful
  /// creation.</remarks>
  public record GroupPaymentPlanCreateForm
    : GroupPaymentPlanUpdateForm {
    /// <summary>
    /// Gets or sets the unique identifier for the group associated with the operation.
    /// </summary>
    public Id                                                 GroupId                 { get; set; }
    /// <summary>
    /// Gets or sets the unique identifier for the payment plan associated with this instance.
    /// </summary>
    public Id?                                                PaymentPlanId           { get; set; }
    /// <summary>
    /// Gets or sets the payment plan configuration for the current form.
    /// </summary>
    public new PaymentPlanCreateForm?                         PaymentPlan             { get; set; }
  }
}
