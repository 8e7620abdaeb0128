/*
 * Carries the editable data of a product pricing: name texts, unit counts, saving percentage,
 * usage period, listing order, enabled flag, validity dates, limits and attributes. Scalar values
 * are not stored in fields. Each property reads and writes a slot in the Model base through Get
 * and Set, keyed by the property's own name. Only the two collections live in fields, and only
 * those appear in this record's own Equals, GetHashCode and copy constructor. LifeSpan has no
 * storage: it is computed on every read from the TimeSpan value.
 */
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Scalars;
using galneTra.Platform.Standard.Models;  
using galneTra.Platform.Standard.Models.Indentifier;

using System.Collections.ObjectModel;


// ReSharper disable once CheckNamespace

namespace galneTra.Platform.ViewModels.Finances.Pricings.Forms;

/// <summary>
/// Represents the request form used to create and update <see cref="Product"/> elements with its <see cref="Dependent"/> types.
/// </summary>
/// <property name="Unit">The number of units purchasable in the said setting</property>
/// <property name="SavingPercentage">The total percentage amount saved</property>
/// <property name="TimeSpan">When a <see cref="Product"/> is a block-time renderred product
/// (subscription, registration for a one-time event or class of a one-time event. ...).</property>
/// <property name="Attributes">The collection of attributes associated with the product</property>
public record UpdatePricingForm() : Model
{ 
    /// <summary>
    /// Both collections start empty rather than null, so a new form can be added to at once. The
    /// setters below accept any value, including null.
    /// </summary>
    private protected ObservableCollection<PricingLimitModel> limits = new ObservableCollection<PricingLimitModel>(); 
    private protected ObservableCollection<PricingAttributeModel> attributes = new ObservableCollection<PricingAttributeModel>();
    
    /// <summary>
    /// The name of the pricing.
    /// </summary>
    public string? Name
    {
        // The key is nameof(Name). Renaming the property therefore changes the key its value is
        // stored under in the base.
        get => Get<string?>(nameof(Name));
        set => Set<string?>(value, nameof(Name));
    }
    
    /// <summary>
    /// The subtitle of the pricing.
    /// </summary>
    public string? SubTitle
    {
        get => Get<string?>(nameof(SubTitle));
        set => Set<string?>(value, nameof(SubTitle));
    }
    
    /// <summary>
    /// The description of the pricing.
    /// </summary>
    public string? Description
    {
        get => Get<string?>(nameof(Description));
        set => Set<string?>(value, nameof(Description));
    }
    
    
    /// <summary>
    /// Number of units of metrics being offered in the pricing.
    /// </summary>
    public int Unit { 
        // This is the count of units offered. No range check is applied, so zero or negative
        // values are stored as given.
        get => Get<int>(nameof(Unit));
        set => Set<int>(value, nameof(Unit));
    }
    
    /// <summary>
    /// Allows a user to set an upper most datapoint, especially with regards to SaaS plans.
    /// </summary>
    public long? MaxUnit
    {
        get => Get<long?>(nameof(MaxUnit));
        set => Set<long?>(value, nameof(MaxUnit));
    }
     

    /// <summary>
    /// Represents the estimated saving, in percentage, for the purchased product.
    /// </summary>
    public int? SavingPercentage
    {
        get => Get<int?>(nameof(SavingPercentage));
        set => Set<int?>(value, nameof(SavingPercentage));
    }
    
     
    /// <summary>
    /// Period for the product use. Most especially when the product is work-of-time based.
    /// </summary>
    public TimeSpan? TimeSpan
    {
        // LifeSpan reads this value, so setting the period also changes the reported lifespan.
        get => Get<TimeSpan?>(nameof(TimeSpan));
        set => Set<TimeSpan?>(value, nameof(TimeSpan));
    }


    /// <summary>
    /// Indicates the priority location for of the pricing for rendering.
    /// </summary> 
    public int? ListingOrder
    {
        get => Get<int?>(nameof(ListingOrder));
        set => Set<int?>(value, nameof(ListingOrder));
    }


    /// <summary>
    /// Indicates whether the pricing is enabled (sellable)
    /// </summary> 
    public bool IsEnabled
    {
        get => Get<bool>(nameof(IsEnabled));
        set => Set<bool>(value, nameof(IsEnabled));
    }
    
    
    
    /// <summary>
    /// Name of the lifespan category that accompanies this record.
    /// </summary> 
    [JsonPropertyName("LifeSpan")]
    public TimeInterval? LifeSpan
    {
        // The lifespan is computed from TimeSpan on every read and has no setter. It is written
        // out under the JSON name "LifeSpan" but cannot be set from JSON.
        get
        {
            // ReSharper disable once VariableHidesOuterVariable
            var span = this.TimeSpan;
            // The property patterns fail when span is null. TotalDays is a double compared for
            // exact equality, so 30 days gives Monthly, but 30 days and 1 hour (TotalDays about
            // 30.04) matches no case.
            if (span is { TotalDays: 1 }) return TimeInterval.Daily;
            if (span is { TotalDays: 7 }) return TimeInterval.Weekly;
            if (span is { TotalDays: 14 }) return TimeInterval.BiWeekly;
            if (span is { TotalDays: 30 }) return TimeInterval.Monthly;
            if (span is { TotalDays: 90 }) return TimeInterval.Quarterly;
            if (span is { TotalDays: 180 }) return TimeInterval.Bi_Anually;
            if (span is { TotalDays: 365 }) return TimeInterval.Annually;
            if (span is { TotalDays: 730 }) return TimeInterval.Bi_Annually;
            if (span is { TotalDays: 1095 }) return TimeInterval.Tri_Annually;
            if (span is { TotalDays: 1825 }) return TimeInterval.Quinquennially;
            // The second-based checks run only after no day count matched. An hour span of 3600
            // seconds has TotalDays near 0.04, so it reaches the Hourly case.
            if (span is { TotalSeconds: 1 }) return TimeInterval.Millisecond;
            if (span is { TotalSeconds: 60 }) return TimeInterval.Minutely;
            if (span is { TotalSeconds: 3600 }) return TimeInterval.Hourly;

            // Null is returned both for a missing period and for any length not listed above, such
            // as 45 days.
            return null;
        }
    }

    /// <summary>
    /// The start date of the pricing.
    /// </summary>
    public DateTime? StartOn
    {
        // Both validity dates are optional and independent of each other. An unset EndsOn means
        // the pricing never ends.
        get => Get<DateTime?>(nameof(StartOn));
        set => Set<DateTime?>(value, nameof(StartOn));
    }

    /// <summary>
    /// The end date of the pricing. NULL means never ends.
    /// </summary>
    public DateTime? EndsOn
    {
        get => Get<DateTime?>(nameof(EndsOn));
        set => Set<DateTime?>(value, nameof(EndsOn));
    }

    /// <summary>
    /// The lease/limit object associated with the pricing.
    /// </summary>
    public ObservableCollection<PricingLimitModel> Limits
    {
        // The getter returns the live collection, so callers can add or remove limits without
        // going through the setter.
        get => limits;
        set => limits = value;
    }

    /// <summary>
    /// The collection of attributes associated with this pricing.
    /// </summary>
    public ObservableCollection<PricingAttributeModel> Attributes
    {
        get => attributes;
        set => attributes = value;
    }
     
    /// <summary>
    /// Returns the string representation of this instance.
    /// </summary>
    /// <returns>The type name followed by its members.</returns>
    public override string ToString()
	{
	    var builder = new System.Text.StringBuilder();
	    builder.Append("UpdatePricingForm");
	    builder.Append(" { ");
	    if (PrintMembers(builder))
	    {
	        builder.Append(' ');
	    }
        builder.Append('}');
        return builder.ToString();
	}

	/// <summary>
	/// Appends the string representation of the <see cref = "UpdatePricingForm" /> members to the provided StringBuilder.
	/// </summary>
	/// <param name = "builder">The StringBuilder to append to.</param>
	/// <returns>True, if any members were printed; otherwise, false.</returns>
	protected override bool PrintMembers(System.Text.StringBuilder builder)
	{
	    // Members print in declaration order after the base's members. Each is read through its
	    // property, so LifeSpan is computed again at print time.
	    if (base.PrintMembers(builder))
	    {
	        builder.Append(", ");
	    }
        builder.Append("Name = ");
        builder.Append(Name);
        builder.Append(", SubTitle = ");
        builder.Append(SubTitle);
        builder.Append(", Description = ");
        builder.Append(Description);
        builder.Append(", Unit = ");
        builder.Append(Unit.ToString());
        builder.Append(", MaxUnit = ");
        // Nullable values with no value convert to empty text, so an unset MaxUnit, TimeSpan,
        // LifeSpan or date prints nothing after its label.
        builder.Append(MaxUnit.ToString());
        builder.Append(", SavingPercentage = ");
        builder.Append(SavingPercentage.ToString());
        builder.Append(", TimeSpan = ");
        builder.Append(TimeSpan.ToString());
        builder.Append(", ListingOrder = ");
        builder.Append(ListingOrder.ToString());
        builder.Append(", IsEnabled = ");
        builder.Append(IsEnabled.ToString());
        builder.Append(", LifeSpan = ");
        builder.Append(LifeSpan.ToString());
        builder.Append(", StartOn = ");
        builder.Append(StartOn.ToString());
        builder.Append(", EndsOn = ");
        builder.Append(EndsOn.ToString());
        builder.Append(", Limits = ");
        // Appending a collection writes its ToString result, which for ObservableCollection is the
        // type name, not the items it holds.
        builder.Append(Limits);
        builder.Append(", Attributes = ");
        builder.Append(Attributes);
        return true;
	}

	/// <summary>
	/// Returns the hash code for this instance.
	/// </summary>
	/// <returns>A 32-bit signed integer hash code.</returns>
	public override int GetHashCode()
	{
		// The collections are hashed by reference. Adding items does not change the hash, but
		// swapping in a new collection does.
		return (((base.GetHashCode() * -1521134295) + System.Collections.Generic.EqualityComparer<ObservableCollection<PricingLimitModel>>.Default.GetHashCode(limits)) * -1521134295) + System.Collections.Generic.EqualityComparer<ObservableCollection<PricingAttributeModel>>.Default.GetHashCode(attributes);
	}
    
    /// <summary>
    /// Determines whether the specified UpdatePricingForm is equal to the current UpdatePricingForm.
    /// </summary>
    /// <param name="other">The UpdatePricingForm to compare with the current UpdatePricingForm.</param>
    /// <returns>True if the specified object is equal to the current object; otherwise, false.</returns>
    public virtual bool Equals(UpdatePricingForm? other)
	{
		// ObservableCollection uses reference equality. Two forms whose limits hold the same items
		// in separate collection instances are therefore not equal.
		return ((object)this == other) || (base.Equals(other) && System.Collections.Generic.EqualityComparer<ObservableCollection<PricingLimitModel>>.Default.Equals(limits, other.limits) && System.Collections.Generic.EqualityComparer<ObservableCollection<PricingAttributeModel>>.Default.Equals(attributes, other.attributes));
	}

	/// <summary>
	/// Initializes a new instance of the <see cref = "UpdatePricingForm" /> class from an existing instance.
	/// </summary>
	/// <param name = "original">The <see cref = "UpdatePricingForm" /> instance to copy.</param>
	protected UpdatePricingForm(UpdatePricingForm original) : base(original)
	{
		// The copy receives the same collection instances as the original. Adding a limit or
		// attribute to a `with` copy also shows up in the original form.
		this.limits = original.limits; 
		this.attributes = original.attributes;
	}
}
