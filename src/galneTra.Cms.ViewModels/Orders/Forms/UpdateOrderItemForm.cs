/*
 * Root of the order-item form chain: it adds no members and passes printing, hashing and equality
 * straight to Model. CreateOrderItemForm chains every override through it, so those calls always
 * reach Model.
 */
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Cms.ViewModels.Orders.Forms;

/// <summary>
///     Represents a form for updating an order item.
/// </summary>
public record UpdateOrderItemForm : Model
{
    /// <summary>
    ///     Gets the equality contract type for the order item form.
    /// </summary>
    protected override Type EqualityContract => typeof(UpdateOrderItemForm);

    /// <summary>
    ///     Returns a string representation of the order item form.
    /// </summary>
    /// <returns>A string representation of the order item form.</returns>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("UpdateOrderItemForm");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        // The result tells derived records whether to write ", " before their own members; if
        // Model writes nothing, this prints "UpdateOrderItemForm { }".
        return base.PrintMembers(builder);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <inheritdoc />
    public virtual bool Equals(UpdateOrderItemForm other)
    {
        // Reference identity short-circuits; otherwise the answer is whatever Model's equality
        // decides.
        return (object)this == other || base.Equals((Model)other);
    }

    /// <inheritdoc />
    protected UpdateOrderItemForm(UpdateOrderItemForm original) : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="UpdateOrderItemForm" /> class.
    /// </summary>
    public UpdateOrderItemForm()
    {
    }
}
