/*
 * Describes a payment made to a staff member. It adds the payee identifier, a category text, the
 * linked paycheck and invoice item, and the creating and owning accounts to the inherited
 * CreatePaymentForm. Most added values sit in private protected fields. AmountString is the
 * exception: it is kept in the base's named storage through Get and Set. Each override calls the
 * base first, so text output, hashing, equality and `with` copies always handle the inherited form
 * state before this record's own six fields.
 */
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Rules; 
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Scalars; 
using galneTra.Platform.Standard.Models.Audit;
using galneTra.Platform.ViewModels.Hr.Paychecks;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Finances.InvoiceItems;
using galneTra.Platform.ViewModels.Finances.Payments.Forms;

// ReSharper disable once CheckNamespace

namespace galneTra.Platform.ViewModels.Finances.Payments;

/// <summary>
/// Represents a monetary remittance.
/// </summary>
/// <remarks>
/// This class inherits from <see cref="CreatePaymentForm"/> and implements additional functionality.
/// </remarks> 
public record PaymentModel : CreatePaymentForm
{
    /// <summary>
    /// These six fields are the state that Equals, GetHashCode, PrintMembers and the copy
    /// constructor enumerate. A new field must be added to all four.
    /// </summary>
    private protected Id staffId; 
    private protected string category; 
    private protected PaycheckModel paycheck;
    private protected InvoiceItemModel item;
    private protected AccountModel createdBy;
    private protected AccountModel owner;
    
    /// <summary>
    /// The identifier for the payee.
    /// </summary>
    public Id StaffId
    {
        get => staffId;
        set => staffId = value; 
    }
    
    
    /// <summary>
    /// The amount of the paystub, serialized.
    /// </summary>
    public string AmountString
    {
        // This value is stored by key through the base Get and Set rather than in a field. That is
        // why it is absent from the field lists in Equals, GetHashCode and the copy constructor
        // below.
        get => Get<string?>(nameof(AmountString)); 
        set => Set<string?>(value, nameof(AmountString));
    }
     
    /// <summary>
    /// The kind describes the payment description to be retained in the <see cref="TransactionMap"/>.
    /// </summary>
    public string Category
    {
        // The category is free text with no check against a fixed set, and Equals compares it
        // ordinally.
        get => category;
        set => category = value;
    }
    
    /// <summary>
    /// The amount of the salary deducted. This may be used to populate the payment if the <see cref="Amount"/> is missing.
    /// </summary>
    public PaycheckModel Paycheck
    {
        // The paycheck and invoice item links are independent of each other, and either may be
        // left unset.
        get => paycheck;
        set => paycheck = value;
    }  
    
    /// <summary>
    /// Any purchases made in the course of period.
    /// </summary>
    public InvoiceItemModel Item
    {
        get => item;
        set => item = value;
    }

    /// <summary>
    /// The user ID of a creator of the resource.
    /// </summary>
    public AccountModel CreatedBy
    {
         // CreatedBy and Owner are separate links of the same account type. They are compared,
         // hashed and copied as two distinct values even when both point to the same account.
         get => createdBy;
         set => createdBy = value; 
    }
    
    /// <summary>
    /// The package's owner's account identifier, especially intended to
    /// help identify applications across cluster deployment.
    /// </summary>
    public AccountModel Owner
    {
         get => owner;
         set => owner = value; 
    }

	/// <summary>
	/// Initializes a new instance of the <see cref = "PaymentModel" /> class.
	/// </summary>
	public PaymentModel()
	{
	}

	/// <summary>
	/// Returns the string representation of this instance.
	/// </summary>
	/// <returns>The type name followed by its members.</returns>
	public override string ToString()
	{
	    var builder = new System.Text.StringBuilder();
	    builder.Append("PaymentModel");
	    builder.Append(" { ");
	    if (PrintMembers(builder))
	    {
	        builder.Append(' ');
	    }
        builder.Append('}');
        return builder.ToString();
	}

	/// <summary>
	/// Appends the string representation of the <see cref = "PaymentModel" /> members to the provided StringBuilder.
	/// </summary>
	/// <param name = "builder">The StringBuilder to append to.</param>
	/// <returns>True, if any members were printed; otherwise, false.</returns>
	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
	    // The base members print first. This method always returns true, so ToString always writes
	    // a space before the closing brace.
	    if (base.PrintMembers(builder))
	    {
	        builder.Append(", ");
	    }
        builder.Append("StaffId = ");
        builder.Append(StaffId.ToString());
        builder.Append(", AmountString = ");
        // Unlike the other members printed here, AmountString is read from the base's named
        // storage.
        builder.Append(AmountString);
        builder.Append(", Category = ");
        builder.Append(Category);
        builder.Append(", Paycheck = ");
        builder.Append(Paycheck);
        builder.Append(", Item = ");
        builder.Append(Item);
        builder.Append(", CreatedBy = ");
        builder.Append(CreatedBy);
        builder.Append(", Owner = ");
        builder.Append(Owner);
        return true;
	}

	/// <summary>
	/// Returns the hash code for this instance.
	/// </summary>
	/// <returns>A 32-bit signed integer hash code.</returns>
	public override int GetHashCode()
	{
		// Each of the six fields is folded in by multiplying the running hash by -1521134295 and
		// adding that field's hash, with wrapping arithmetic. A null reference contributes 0.
		return (((((base.GetHashCode() * -1521134295 + System.Collections.Generic.EqualityComparer<galneTra.Platform.Standard.Models.Indentifier.Id>.Default.GetHashCode(staffId)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(category)) * -1521134295 + System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Hr.Paychecks.PaycheckModel>.Default.GetHashCode(paycheck)) * -1521134295 + System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Finances.InvoiceItems.InvoiceItemModel>.Default.GetHashCode(item)) * -1521134295 + System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Security.Accounts.AccountModel>.Default.GetHashCode(createdBy)) * -1521134295 + System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Security.Accounts.AccountModel>.Default.GetHashCode(owner);
	}
    
    /// <summary>
    /// Determines whether the specified PaymentModel is equal to the current PaymentModel.
    /// </summary>
    /// <param name="other">The PaymentModel to compare with the current PaymentModel.</param>
    /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
    public virtual bool Equals(PaymentModel? other)
	{
		// The reference check returns true at once for the same instance. Otherwise base.Equals
		// must reject a null other before the six field comparisons read other's fields.
		return ((object)this == other) || (base.Equals(other) && System.Collections.Generic.EqualityComparer<galneTra.Platform.Standard.Models.Indentifier.Id>.Default.Equals(staffId, other.staffId) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(category, other.category) && System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Hr.Paychecks.PaycheckModel>.Default.Equals(paycheck, other.paycheck) && System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Finances.InvoiceItems.InvoiceItemModel>.Default.Equals(item, other.item) && System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Security.Accounts.AccountModel>.Default.Equals(createdBy, other.createdBy) && System.Collections.Generic.EqualityComparer<galneTra.Platform.ViewModels.Security.Accounts.AccountModel>.Default.Equals(owner, other.owner));
	}

	/// <summary>
	/// Initializes a new instance of the <see cref = "PaymentModel" /> class from an existing instance.
	/// </summary>
	/// <param name = "original">The <see cref = "PaymentModel" /> instance to copy.</param>
	protected PaymentModel(PaymentModel original) : base(original)
	{
		// `with` expressions run this after base(original) copies the inherited state. The linked
		// paycheck, item and accounts are assigned as they are, not copied member by member.
		this.staffId = original.staffId; 
		this.category = original.category; 
		this.paycheck = original.paycheck; 
		this.item = original.item; 
		this.createdBy = original.createdBy; 
		this.owner = original.owner;
	}
}
