/*
 * Extends the pricing update form with the product the pricing belongs to and its price, for use
 * when a pricing is first created. All name, unit, period, date, limit and attribute data is
 * inherited from UpdatePricingForm. Every member override calls the base first and then appends or
 * combines the two fields added here. Text output, hashing, equality and copying therefore always
 * cover the inherited state before productId and amount.
 */
using galneTra.Platform.Standard.Models.Scalars;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using Id = galneTra.Platform.Standard.Models.Indentifier.Id;

// ReSharper disable once CheckNamespace

namespace galneTra.Platform.ViewModels.Finances.Pricings.Forms;

/// <summary>
/// Represents the request form used to create pricings.
/// </summary>
/// <property name="ProductId">The unique identifier for the product.</property>
/// <property name="Amount">The value.</property>
/// <property name="Unit">The number of units purchasable in the said setting</property>
/// <property name="SavingPercentage">The total percentage amount saved</property>
/// <property name="TimeSpan">When a <see cref="Product"/> is a block-time renderred product
/// (subscription, registration for a one-time event or class of a one-time event. ...).</property>
/// <property name="Attributes">The collection of attributes associated with the product</property>
public record CreatePricingForm( ) : UpdatePricingForm
{
    /// <summary>
    /// These two fields are the only state this record adds. Equals, GetHashCode, PrintMembers and
    /// the copy constructor each list both of them.
    /// </summary>
    private protected Id productId; 
    private protected MoneyModel amount;
    
    
    /// <summary>
    /// Represents the <see cref="Product"/> segment of the pricing
    /// </summary>
    public Id ProductId
    {
        get => this.productId;
        set => this.productId = value;
        
    }
     
    /// <summary>
    /// The amount/price of the pricing.
    /// </summary>
    public virtual MoneyModel Amount 
    { 
        get => amount;
        set => amount = value;
    }
     
    /// <summary>
    /// Returns the string representation of this instance.
    /// </summary>
    /// <returns>The type name followed by its members.</returns>
    public override string ToString()
	{
	    var builder = new System.Text.StringBuilder();
	    builder.Append("CreatePricingForm");
	    builder.Append(" { ");
	    if (PrintMembers(builder))
	    {
	        builder.Append(' ');
	    }
        builder.Append('}');
        return builder.ToString();
	}

	/// <summary>
	/// Appends the string representation of the <see cref = "CreatePricingForm" /> members to the provided StringBuilder.
	/// </summary>
	/// <param name = "builder">The StringBuilder to append to.</param>
	/// <returns>True, if any members were printed; otherwise, false.</returns>
	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
	    // The base prints the inherited members first. This method always returns true, so
	    // ToString always adds a space before the closing brace.
	    if (base.PrintMembers(builder))
	    {
	        builder.Append(", ");
	    }
        builder.Append("ProductId = ");
        // The field is printed here rather than the property. Both return the same value because
        // the property has no logic of its own.
        builder.Append(productId.ToString());
        builder.Append(", Amount = ");
        builder.Append(Amount);
        return true;
	}

	/// <summary>
	/// Returns the hash code for this instance.
	/// </summary>
	/// <returns>A 32-bit signed integer hash code.</returns>
	public override int GetHashCode()
	{
		// The base hash is multiplied by -1521134295 and productId's hash added, then the result
		// is multiplied again and amount's hash added. Arithmetic wraps on overflow, and a null
		// value contributes 0.
		return (((base.GetHashCode() * -1521134295) + System.Collections.Generic.EqualityComparer<galneTra.Platform.Standard.Models.Indentifier.Id>.Default.GetHashCode(productId)) * -1521134295) + System.Collections.Generic.EqualityComparer<MoneyModel>.Default.GetHashCode(amount);
	}
    
    /// <summary>
    /// Determines whether the specified CreatePricingForm is equal to the current CreatePricingForm.
    /// </summary>
    /// <param name="other">The CreatePricingForm to compare with the current CreatePricingForm.</param>
    /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
    public virtual bool Equals(CreatePricingForm? other)
	{
		// Two forms are equal only when the inherited comparison succeeds and both productId and
		// amount match under their type's default equality.
		return ((object)this == other) || (base.Equals(other) && System.Collections.Generic.EqualityComparer<galneTra.Platform.Standard.Models.Indentifier.Id>.Default.Equals(productId, other.productId) && System.Collections.Generic.EqualityComparer<MoneyModel>.Default.Equals(amount, other.amount));
	}

	/// <summary>
	/// Initializes a new instance of the <see cref = "CreatePricingForm" /> class from an existing instance.
	/// </summary>
	/// <param name = "original">The <see cref = "CreatePricingForm" /> instance to copy.</param>
	protected CreatePricingForm(CreatePricingForm original) : base(original)
	{
		// The base copy runs first through base(original), then the two added fields are assigned.
		// A `with` copy therefore carries over both inherited and added state.
		this.productId = original.productId; 
		this.amount = original.amount;
	}
}
