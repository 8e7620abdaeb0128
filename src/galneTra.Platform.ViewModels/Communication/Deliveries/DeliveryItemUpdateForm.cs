/*
 * The root of the delivery-item record chain, adding no properties to Model. Its record members
 * only forward to Model, so the derived delivery records reach it through their base calls.
 */
using System.Text;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.ViewModels.Communication.Deliveries;

public record DeliveryItemUpdateForm : Model
{
    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(DeliveryItemUpdateForm));
        builder.Append(" { ");
        if (this.PrintMembers(builder))
        {
            builder.Append(' ');
        }
        builder.Append('}');
        return builder.ToString();
    }

    /// <inheritdoc />
    protected override bool PrintMembers(StringBuilder builder)
    {
        return base.PrintMembers(builder);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <inheritdoc />
    public virtual bool Equals(DeliveryItemUpdateForm? other)
    {
        // Equal only when the Model comparison holds, since this layer has no state of its own.
        return (object)this == other || base.Equals((Model)other);
    }

    /// <inheritdoc />
    protected DeliveryItemUpdateForm(DeliveryItemUpdateForm original)
            : base((Model)original)
    {
    }

    /// <summary>
    /// Kept public because the copy constructor suppresses the implicit one.
    /// </summary>
    public DeliveryItemUpdateForm()
    {
    }
    
}
