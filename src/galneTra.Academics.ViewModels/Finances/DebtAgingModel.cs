using System.Linq;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Academics.ViewModels.Finances {
  /// <summary>
  /// Represents the aging buckets for debt values, typically used in accounts receivable to categorize outstanding
  /// balances by age.
  /// </summary>
  /// <remarks>The DebtAgingModel type is commonly used to summarize overdue balances across
  /// aging periods such as 0–30 days, 30–60 days, and over 60 days. This breakdown helps analyze collection
  /// priorities and cash flow risk. All properties are immutable after initialization. The record is suitable for
  /// reporting and analytics scenarios where aging information is required.</remarks>
  public record DebtAgingModel {
    /// <summary>
    /// Gets the total debt value for periods ranging from 0 to 30 days.
    /// </summary>
    public          int                     Bucket0To30 { get; init; }
    /// <summary>
    /// Gets the total debt value for periods ranging from 30 to 60 days.
    /// </summary>
    public          int                     Bucket30To60 { get; init; }
    /// <summary>
    /// Gets the debt amount exceeding the 60-day period.
    /// </summary>
    public          int                     Bucket60Plus { get; init; }
  }
}
