namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// Represents a data structure containing operational alert metrics for a finance or enrollment dashboard.
/// </summary>
/// <remarks>Use OperationalAlertsModel to summarize key counts related to outstanding payments, severe debt
/// cases, and students with unpaid balances. Instances are immutable once initialized. This type is well-suited for
/// display in administrative dashboards or reporting interfaces that require a high-level overview of payment-related
/// issues.</remarks>
public record OperationalAlertsModel
{
    /// <summary>
    /// Gets the number of payments due.
    /// </summary>
    public int PaymentsDue { get; init; }

    /// <summary>
    /// Gets the number of severe debt cases.
    /// </summary>
    public int SevereDebt { get; init; }

    /// <summary>
    /// Gets the number of students with unpaid balances.
    /// </summary>
    public int UnpaidStudents { get; init; }
}
