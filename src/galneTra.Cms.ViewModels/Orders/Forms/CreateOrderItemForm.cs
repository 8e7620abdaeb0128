/*
 * Describes one line of a new order: which pricing it uses, a name, a description and a quantity.
 * UpdateOrderItemForm adds no members, so this is where an item's content lives. Every override
 * first delegates to the base, then handles the four fields in declaration order; string output,
 * the hash and equality therefore all cover the same four values. The protected copy constructor
 * serves "with" expressions and copies each field one by one.
 */
using System.Text;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Cms.ViewModels.Orders.Forms;

/// <summary>
///     Represents a form for creating an order item.
/// </summary>
public record CreateOrderItemForm : UpdateOrderItemForm
{
    private Id _pricingId;
    private string _name;
    private string _description;
    /// <summary>
    /// Quantity is a plain int that defaults to 0; nothing here limits its range, so zero or
    /// negative values are stored as given.
    /// </summary>
    private int _quantity;

    /// <summary>
    ///     Gets the equality contract type for the order item form.
    /// </summary>
    protected override Type EqualityContract => typeof(CreateOrderItemForm);

    /// <summary>
    ///     Gets or sets the pricing ID.
    /// </summary>
    public Id PricingId
    {
        get => _pricingId;
        set => _pricingId = value;
    }

    /// <summary>
    ///     Gets or sets the name of the order item.
    /// </summary>
    public string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    ///     Gets or sets the description of the order item.
    /// </summary>
    public string Description
    {
        get => _description;
        set => _description = value;
    }

    /// <summary>
    ///     Gets or sets the quantity of the order item.
    /// </summary>
    public int Quantity
    {
        get => _quantity;
        set => _quantity = value;
    }

    /// <summary>
    ///     Returns a string representation of the order item form.
    /// </summary>
    /// <returns>A string representation of the order item form.</returns>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("CreateOrderItemForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <summary>
    ///     Prints the members of the order item form to a StringBuilder.
    /// </summary>
    /// <param name="builder">The StringBuilder to append the members to.</param>
    /// <returns>True if the members were successfully printed; otherwise, false.</returns>
    protected override bool PrintMembers(StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("PricingId = ");
        // PricingId is printed through its own ToString, so its text form depends on the Id type.
        builder.Append(PricingId.ToString());
        builder.Append(", Name = ");
        builder.Append((object)Name);
        builder.Append(", Description = ");
        builder.Append((object)Description);
        builder.Append(", Quantity = ");
        // For a quantity of 3 this segment reads ", Quantity = 3", giving for example
        // "CreateOrderItemForm { ..., Name = Pen, Description = , Quantity = 3 }" when Description
        // is null.
        builder.Append(Quantity.ToString());
        return true;
    }

    /// <summary>
    ///     Gets the hash code of the order item form.
    /// </summary>
    /// <returns>The hash code of the order item form.</returns>
    public override int GetHashCode()
    {
        // Each field is folded in the same order as equality checks them, so equal items hash
        // alike; for example, base hash 1 and a pricing id whose hash is 2 give -1521134293 before
        // the strings are added.
        return ((((base.GetHashCode() * -1521134295) + EqualityComparer<Id>.Default.GetHashCode(_pricingId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_description)) * -1521134295 + EqualityComparer<int>.Default.GetHashCode(_quantity);
    }

    /// <summary>
    ///     Determines whether the specified order item form is equal to the current order item form.
    /// </summary>
    /// <param name="other">The order item form to compare.</param>
    /// <returns>True if the specified order item form is equal to the current order item form; otherwise, false.</returns>
    public virtual bool Equals(CreateOrderItemForm other)
    {
        // Names and descriptions compare ordinally and case-sensitively, so "Pen" and "pen" make
        // two items unequal; base equality is checked before any of these fields.
        return (object)this == other || base.Equals((UpdateOrderItemForm)other) && EqualityComparer<Id>.Default.Equals(_pricingId, other._pricingId) && EqualityComparer<string>.Default.Equals(_name, other._name) && EqualityComparer<string>.Default.Equals(_description, other._description) && EqualityComparer<int>.Default.Equals(_quantity, other._quantity);
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="CreateOrderItemForm" /> class.
    /// </summary>
    protected CreateOrderItemForm(CreateOrderItemForm original) : base(original)
    {
        _pricingId = original._pricingId;
        _name = original._name;
        _description = original._description;
        // All four values are copied into the clone; the strings are immutable, so sharing them is
        // harmless.
        _quantity = original._quantity;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="CreateOrderItemForm" /> class.
    /// </summary>
    public CreateOrderItemForm()
    {
    }
}
