using galneTra.Platform.Standard.Models;

namespace galneTra.Academics.ViewModels.Finances {
  /// <summary>
  /// Represents the data required to update the payment plan details of a group.
  /// </summary>
  /// <remarks>The GroupPaymentPlanUpdateForm type encapsulates the information necessary to modify an existing payment
  /// plan. It is typically used when processing updates to payment arrangements.</remarks>
  public record GroupPaymentPlanUpdateForm
    : Platform.Standard.Models.Model {
    /// <summary>
    /// Gets or sets the payment plan associated with the update form.
    /// </summary>
    public PaymentPlanUpdateForm?                             PaymentPlan             { get; set; }
  }
}
