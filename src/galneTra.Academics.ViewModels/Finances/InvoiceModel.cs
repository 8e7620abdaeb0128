using galneTra.Platform.ViewModels.Finance;
using System.Collections.ObjectModel;

namespace galneTra.Academics.ViewModels.Finances;

/// <summary>
/// Represents a view model for an invoice entity.
/// </summary>
public record InvoiceModel : InvoiceCreateForm, Students.IHaveAcademicDetails
{
    /// <summary>
    /// Gets or sets the name of the account book.
    /// </summary>
    public string? AccountBookName { get; set; }

    /// <summary>
    /// Gets or sets the name of the payment plan.
    /// </summary>
    public string? PaymentPlanName { get; set; }

    /// <summary>
    /// Gets or sets the entity number.
    /// </summary>
    public string? EntityNumber { get; set; }

    /// <summary>
    /// Gets or sets the phone number.
    /// </summary>
    public string? PhoneNumber { get; set; }

    /// <summary>
    /// Gets or sets the email address.
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Gets or sets the address.
    /// </summary>
    public string? Address { get; set; }

    /// <summary>
    /// Gets or sets the amount as a string.
    /// </summary>
    public string? AmountString { get; set; }

    /// <summary>
    /// Gets or sets the amount due as a string.
    /// </summary>
    public string? AmountDueString { get; set; }

    /// <summary>
    /// Gets or sets the advancement.
    /// </summary>
    public double? Advancement { get; set; }

    /// <summary>
    /// Gets or sets the academic details.
    /// </summary>
    public Students.AcademicDetails? Academics { get; set; }

    /// <summary>
    /// Gets or sets the children.
    /// </summary>
    public ObservableCollection<InvoiceModel>? Children { get; set; } = [];

    /// <summary>
    /// Gets or sets the installments.
    /// </summary>
    public ObservableCollection<PaymentModel>? Installments { get; set; } = [];

    /// <summary>
    /// Gets or sets the lines.
    /// </summary>
    public ObservableCollection<InvoiceLineModel>? Lines { get; set; } = [];
}
