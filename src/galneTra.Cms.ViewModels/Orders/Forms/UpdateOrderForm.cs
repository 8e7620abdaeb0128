/*
 * Holds the parts of an order that an update can change: reseller, payment and account ids, the
 * sales channel and when the invoice was sent. These values live in the keyed store behind Model's
 * Get and Set rather than in fields, so the record adds no fields to equality or hashing and
 * relies on Model for both. The printed form lists all five values after whatever Model prints.
 */
using System.Text;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Cms.ViewModels.Orders.Forms;

/// <summary>
///     Represents a form model for updating an order.
/// </summary>
public record UpdateOrderForm : Model
{
    /// <inheritdoc />
    protected override Type EqualityContract => typeof(UpdateOrderForm);

    /// <summary>
    ///     Gets or sets the reseller ID for the order.
    /// </summary>
    public Id? ResellerId
    {
        get => Get<Id?>(nameof(ResellerId));
        set => Set(value);
    }

    /// <summary>
    ///     Gets or sets the payment ID for the order.
    /// </summary>
    public Id? PaymentId
    {
        get => Get<Id?>(nameof(PaymentId));
        set => Set(value);
    }

    /// <summary>
    ///     Gets or sets the account ID for the order.
    /// </summary>
    public Id? AccountId
    {
        get => Get<Id?>(nameof(AccountId));
        set => Set(value);
    }

    /// <summary>
    ///     Gets or sets the channel for the order.
    /// </summary>
    public OrderChannel Channel
    {
        // Channel is the only property that passes an explicit fallback to Get, the zero value of
        // OrderChannel, because it is not nullable.
        get => Get(nameof(Channel), default(OrderChannel));
        set => Set(value);
    }

    /// <summary>
    ///     Gets or sets the date and time when the invoice was sent.
    /// </summary>
    public DateTime? InvoiceSentOn
    {
        get => Get<DateTime?>(nameof(InvoiceSentOn));
        set => Set(value);
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("UpdateOrderForm");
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
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }

        builder.Append("ResellerId = ");
        // A null nullable value's ToString returns an empty string, so unset ids print as
        // "ResellerId = , PaymentId = ".
        builder.Append(ResellerId.ToString());
        builder.Append(", PaymentId = ");
        builder.Append(PaymentId.ToString());
        builder.Append(", AccountId = ");
        builder.Append(AccountId.ToString());
        builder.Append(", Channel = ");
        builder.Append(Channel.ToString());
        builder.Append(", InvoiceSentOn = ");
        // DateTime? formats with the current culture, so the printed invoice time can differ
        // between machines.
        builder.Append(InvoiceSentOn.ToString());
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // No state is added here, so the hash and equality below come entirely from Model's own
        // implementation.
        return base.GetHashCode();
    }

    /// <inheritdoc />
    public virtual bool Equals(UpdateOrderForm other)
    {
        return (object)this == other || base.Equals((Model)other);
    }

    /// <inheritdoc />
    protected UpdateOrderForm(UpdateOrderForm original) : base(original)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="UpdateOrderForm" /> class.
    /// </summary>
    public UpdateOrderForm()
    {
    }
}
