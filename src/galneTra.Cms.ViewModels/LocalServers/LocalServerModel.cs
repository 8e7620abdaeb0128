/*
 * Builds on the create form, which sets only the architecture, into the full local-server view: an
 * optional pricing id, the operation currently attached and the SMS inventory balance. Every
 * override runs the base chain first, so the architecture and anything from further down the chain
 * come before these three fields in printed text, the hash and equality.
 */
using System.Text;
using galneTra.Cms.ViewModels.LocalServers.Forms;
using galneTra.Platform.ViewModels.MarketPlace.Inventories;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Cms.ViewModels.LocalServers;

/// <summary>
///     Represents a local server model.
/// </summary>
public record LocalServerModel : CreateLocalServerForm
{
    /// <summary>
    /// The nested operation and balance objects are held as given; printing, hashing and equality
    /// use their own ToString, GetHashCode and Equals.
    /// </summary>
    private Id? _pricingId;
    private OperationModel _operation;
    private InventoryBalance _sms;

    /// <inheritdoc />
    protected override Type EqualityContract => typeof(LocalServerModel);

    /// <summary>
    ///     Represents the pricing ID of the Local Server.
    /// </summary>
    public Id? PricingId
    {
        get => _pricingId;
        set => _pricingId = value;
    }

    /// <summary>
    ///     Represents the operation model associated with the Local Server.
    /// </summary>
    public OperationModel Operation
    {
        get => _operation;
        set => _operation = value;
    }

    /// <summary>
    ///     Gets or sets the SMS inventory balance associated with the Local Server.
    /// </summary>
    public InventoryBalance Sms
    {
        get => _sms;
        set => _sms = value;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("LocalServerModel");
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

        builder.Append("PricingId = ");
        // With no pricing assigned this prints "PricingId = " followed by nothing.
        builder.Append(PricingId.ToString());
        builder.Append(", Operation = ");
        builder.Append((object)Operation);
        builder.Append(", Sms = ");
        builder.Append((object)Sms);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Example: base hash 1 and a null pricing id (hash 0) give -1521134295, which is then
        // multiplied again for Operation and Sms, wrapping on overflow.
        return ((base.GetHashCode() * -1521134295 + EqualityComparer<Id?>.Default.GetHashCode(_pricingId)) * -1521134295 + EqualityComparer<OperationModel>.Default.GetHashCode(_operation)) * -1521134295 + EqualityComparer<InventoryBalance>.Default.GetHashCode(_sms);
    }

    /// <inheritdoc />
    public virtual bool Equals(LocalServerModel other)
    {
        // Operation and Sms must be equal by their own Equals, so two servers with identical data
        // but differently built nested objects may compare unequal.
        return (object)this == other || base.Equals((CreateLocalServerForm)other) && EqualityComparer<Id?>.Default.Equals(_pricingId, other._pricingId) && EqualityComparer<OperationModel>.Default.Equals(_operation, other._operation) && EqualityComparer<InventoryBalance>.Default.Equals(_sms, other._sms);
    }

    /// <inheritdoc />
    protected LocalServerModel(LocalServerModel original) : base(original)
    {
        _pricingId = original._pricingId;
        _operation = original._operation;
        // Values are copied as they stand, without a deep copy, so a clone refers to the same
        // Operation and Sms objects.
        _sms = original._sms;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="LocalServerModel" /> class.
    /// </summary>
    public LocalServerModel()
    {
    }
}
