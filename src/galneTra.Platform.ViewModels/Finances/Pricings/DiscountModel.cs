/*
 * Holds a discount's name, description, optional validity window, percentage text, enabled flag
 * and money amount as an immutable-style record with value equality. State lives in private
 * protected fields behind plain get/set properties. ToString, PrintMembers, Equals, GetHashCode
 * and the copy constructor all enumerate the same seven fields in the same order, each chaining to
 * the Model base first. Adding a field therefore means touching all five members, or copies, text
 * output and equality will disagree.
 */
using galneTra.Platform.Standard.Models.Scalars;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Contacts.Addresses;
using galneTra.Platform.Standard.Models.Definition.Dates;

// ReSharper disable once CheckNamespace

namespace galneTra.Platform.ViewModels.Finances.Pricings;

/// <summary>
/// Represents a discount model.
/// </summary>
public record DiscountModel : Model
{
    /// <summary>
    /// Derived records in this assembly can read and write these fields directly, since the fields
    /// are private protected. Equals, GetHashCode and the copy constructor read the fields, not the
    /// properties.
    /// </summary>
    private protected string name;  
	private protected string descripton;       
	/// <summary>
	/// Both dates may be null independently, and nothing here checks that startOn falls before
	/// endsOn.
	/// </summary>
	private protected DateTimeOffset? startOn;    
	private protected DateTimeOffset? endsOn;   
	/// <summary>
	/// The percentage is kept as free text with no parsing or range check, so Equals compares it
	/// ordinally as a string: "10" and "10.0" are different discounts.
	/// </summary>
	private protected string percent; 
	private protected bool isEnabled;
    private protected MoneyModel amount;
     
    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name
    {
        get => name;
        set => name = value; 
    }

    /// <summary>
    /// Gets the descripton.
    /// </summary>
    public string Description
    {
        get => descripton;
        set => descripton = value; 
    }

    /// <summary>
    /// Gets the start date, if any.
    /// </summary>
    public DateTimeOffset? StartOn
    {
        get => startOn;
        set => startOn = value; 
    }

	/// <summary>
	/// Gets the end date, if any, for the discount period.
	/// </summary>
	public DateTimeOffset? EndsOn
    {
        get => endsOn;
        set => endsOn = value; 
    }

	/// <summary>
	/// Gets the percentage, if any.
	/// </summary>
	public string Percent
    {
        get => percent;
        set => percent = value; 
    } 

    /// <summary>
    /// Indicates whether this discount is enabled.
    /// </summary>
	public bool IsEnabled
    {
        get => isEnabled;
        set => isEnabled = value; 
    }

	/// <summary>
	/// Gets the discount base amount.
	/// </summary>
    public virtual MoneyModel Amount
    {
        get => amount;
        set => amount = value; 
    }

	/// <summary>
	/// Initializes a new instance of the <see cref = "DiscountModel" /> class.
	/// </summary>
	public DiscountModel()
	{
	}

	/// <summary>
	/// Returns the string representation of this instance.
	/// </summary>
	/// <returns>The type name followed by its members.</returns>
	public override string ToString()
	{
	    // With Name "Early", IsEnabled true, no dates and nothing printed by the base, this yields
	    // "DiscountModel { Name = Early, Description = , StartOn = , EndsOn = , Percent = ,
	    // IsEnabled = True, Amount = }".
	    var builder = new System.Text.StringBuilder();
	    builder.Append("DiscountModel");
	    builder.Append(" { ");
	    if (PrintMembers(builder))
	    {
	        builder.Append(' ');
	    }
        builder.Append('}');
        return builder.ToString();
	}

	/// <summary>
	/// Appends the string representation of the <see cref = "DiscountModel" /> members to the provided StringBuilder.
	/// </summary>
	/// <param name = "builder">The StringBuilder to append to.</param>
	/// <returns>True, if any members were printed; otherwise, false.</returns>
	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
	    // The separator is added only when the base wrote something, so the output never starts
	    // with a stray comma.
	    if (base.PrintMembers(builder))
	    {
	        builder.Append(", ");
	    }
        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", Description = ");
        builder.Append(Description);
        builder.Append(", StartOn = ");
        // An unset nullable date converts to empty text, so a missing date prints nothing after
        // "StartOn = ".
        builder.Append(StartOn.ToString());
        builder.Append(", EndsOn = ");
        builder.Append(EndsOn.ToString());
        builder.Append(", Percent = ");
        builder.Append(Percent);
        builder.Append(", IsEnabled = ");
        builder.Append(IsEnabled.ToString());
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
		// Each field's hash is folded in by multiplying the running value by -1521134295 and
		// adding the next hash, wrapping on overflow. A null string or null date contributes 0.
		return ((((((base.GetHashCode() * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(name)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(descripton)) * -1521134295 + System.Collections.Generic.EqualityComparer<System.Nullable<System.DateTimeOffset>>.Default.GetHashCode(startOn)) * -1521134295 + System.Collections.Generic.EqualityComparer<System.Nullable<System.DateTimeOffset>>.Default.GetHashCode(endsOn)) * -1521134295 + System.Collections.Generic.EqualityComparer<string>.Default.GetHashCode(percent)) * -1521134295 + System.Collections.Generic.EqualityComparer<bool>.Default.GetHashCode(isEnabled)) * -1521134295 + System.Collections.Generic.EqualityComparer<MoneyModel>.Default.GetHashCode(amount);
	}
    
    /// <summary>
    /// Determines whether the specified DiscountModel is equal to the current DiscountModel.
    /// </summary>
    /// <param name="other">The DiscountModel to compare with the current DiscountModel.</param>
    /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
    public virtual bool Equals(DiscountModel? other)
	{
		// The reference check short-circuits identical instances. base.Equals must reject a null
		// or differently typed other before other's fields are read on the right.
		return ((object)this == other) || (base.Equals(other) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(name, other.name) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(descripton, other.descripton) && System.Collections.Generic.EqualityComparer<System.Nullable<System.DateTimeOffset>>.Default.Equals(startOn, other.startOn) && System.Collections.Generic.EqualityComparer<System.Nullable<System.DateTimeOffset>>.Default.Equals(endsOn, other.endsOn) && System.Collections.Generic.EqualityComparer<string>.Default.Equals(percent, other.percent) && System.Collections.Generic.EqualityComparer<bool>.Default.Equals(isEnabled, other.isEnabled) && System.Collections.Generic.EqualityComparer<MoneyModel>.Default.Equals(amount, other.amount));
	}

	/// <summary>
	/// Initializes a new instance of the <see cref = "DiscountModel" /> class from an existing instance.
	/// </summary>
	/// <param name = "original">The <see cref = "DiscountModel" /> instance to copy.</param>
	protected DiscountModel(DiscountModel original) : base(original)
	{
		// `with` expressions go through this constructor. Any field not assigned here would come
		// out as its default value in the copy.
		this.name = original.name; 
		this.descripton = original.descripton; 
		this.startOn = original.startOn; 
		this.endsOn = original.endsOn; 
		this.percent = original.percent; 
		this.isEnabled = original.isEnabled; 
		this.amount = original.amount;
	}
}
