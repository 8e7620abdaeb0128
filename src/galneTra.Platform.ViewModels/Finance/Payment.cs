/*
 * Defines payment records as an inheritance chain. The update form holds editable details. The
 * create form adds the account book, the invoice and the amount. The full model adds display and
 * summary values. Most editable values go through Model's Get and Set accessors, while ids and
 * display fields are plain auto-properties.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Finance;


public record PaymentUpdateForm : Model, IHaveDescription
{
    protected override Type EqualityContract => typeof(PaymentUpdateForm);


    public string? Name { get => Get<string>(); set => Set(value); }


    public string? Description { get => Get<string>(); set => Set(value); }


    public string? IsPaidBy { get => Get<string>(); set => Set(value); }


    public DateTime? PaidOn { get => Get<DateTime?>(); set => Set(value); }


    /// <summary>
    /// Unlike the other getters, this one passes the property name and PaymentMethod.Cash to Get as
    /// a fallback.
    /// </summary>
    public PaymentMethod Method { get => Get(nameof(Method), PaymentMethod.Cash); set => Set(value); }


    public string? Bank { get => Get<string>(); set => Set(value); }


    public string? TransferNumber { get => Get<string>(); set => Set(value); }

}


public record PaymentCreateForm : PaymentUpdateForm
{
    protected override Type EqualityContract => typeof(PaymentCreateForm);


    /// <summary>
    /// Not nullable, unlike InvoiceId, so every created payment names an account book.
    /// </summary>
    public Id AccountBookId { get; set; }


    public Id? InvoiceId { get; set; }


    public MoneyModel? Amount { get => Get<MoneyModel>(); set => Set(value); }

}


public record PaymentModel : PaymentCreateForm
{
    protected override Type EqualityContract => typeof(PaymentModel);


    public string? AmountString { get => Get<string>(); set => Set(value); }


    public string? Category { get; set; }


    public string? AccountBookName { get; set; }


    public MoneyModel? Balance { get; set; }


    public int? Count { get; set; }


    public BankDepositDetailsModel? BankDetails { get; set; }




    /// <summary>
    /// Hashes the same fields Equals compares, including inherited CreatedOn, plus the base hash.
    /// </summary>
    public override int GetHashCode() => HashCode.Combine(AccountBookId, InvoiceId, Name, PaidOn, CreatedOn, base.GetHashCode());


    /// <summary>
    /// Category, AccountBookName, Balance, Count and BankDetails are not compared here.
    /// </summary>
    public virtual bool Equals(PaymentModel? other)
    {
        if (ReferenceEquals(this, other)) return true;
        if (other is null) return false;

        return AccountBookId == other.AccountBookId
          && InvoiceId == other.InvoiceId
          && Name == other.Name
          && PaidOn == other.PaidOn
          && CreatedOn == other.CreatedOn
          && base.Equals(other);
    }

}
