/*
 * Holds the fields for creating a delivery item: an account, a name, a fulfillment handler and
 * optional SMS and email detail objects, on top of the update form it extends. Each record member
 * handles only these five properties and defers to the base first. ToString calls PrintMembers,
 * which prints the base's members before these. Equals, GetHashCode and the copy constructor used
 * by with-expressions likewise start with the base call.
 */
using System.Text;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Communication.Deliveries.Details;

namespace galneTra.Platform.ViewModels.Communication.Deliveries;

public record DeliveryItemCreateForm : DeliveryItemUpdateForm
{
    public Id? AccountId { get; set; }
    public string? Name { get; set; }
    public FulfillmentHandler Handler { get; set; }
    /// <summary>
    /// Both detail types are plain classes with no equality override, so Equals and GetHashCode
    /// below treat them by reference, not by content.
    /// </summary>
    public SmsDeliveryDetails? SmsDetails { get; set; }
    public EmailDeliveryDetails? EmailDetails { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(DeliveryItemCreateForm));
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
        // The comma is written only when the base reports that it printed something; a null Name
        // or null detail object appends nothing after its label.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("AccountId = ");
        builder.Append(this.AccountId.ToString());
        builder.Append(", Name = ");
        builder.Append(this.Name);
        builder.Append(", Handler = ");
        builder.Append(this.Handler.ToString());
        builder.Append(", SmsDetails = ");
        builder.Append((object?) this.SmsDetails);
        builder.Append(", EmailDetails = ");
        builder.Append((object?) this.EmailDetails);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Starts from the base hash, then for each property multiplies the running value by
        // -1521134295 and adds that property's hash. The order matches Equals, and the value wraps
        // on overflow in an unchecked context.
        return 
            ((((base.GetHashCode() * -1521134295
                + EqualityComparer<Id?>.Default.GetHashCode(this.AccountId)) * -1521134295
                + EqualityComparer<string?>.Default.GetHashCode(this.Name)) * -1521134295
                + EqualityComparer<FulfillmentHandler>.Default.GetHashCode(this.Handler)) * -1521134295
                + EqualityComparer<SmsDeliveryDetails?>.Default.GetHashCode(this.SmsDetails)) * -1521134295
                + EqualityComparer<EmailDeliveryDetails?>.Default.GetHashCode(this.EmailDetails);
    }

    /// <inheritdoc />
    public virtual bool Equals(DeliveryItemCreateForm? other)
    {
        // Reference-equal instances match at once; otherwise the base comparison runs first, and
        // other's properties are read only if it succeeds.
        return (object)this == other || base.Equals((DeliveryItemUpdateForm)other) && EqualityComparer<Id?>.Default.Equals(this.AccountId, other.AccountId) && EqualityComparer<string?>.Default.Equals(this.Name, other.Name) && EqualityComparer<FulfillmentHandler>.Default.Equals(this.Handler, other.Handler) && EqualityComparer<SmsDeliveryDetails?>.Default.Equals(this.SmsDetails, other.SmsDetails) && EqualityComparer<EmailDeliveryDetails?>.Default.Equals(this.EmailDetails, other.EmailDetails);
    }

    /// <inheritdoc />
    protected DeliveryItemCreateForm(DeliveryItemCreateForm original)
            : base((DeliveryItemUpdateForm) original)
    {
        // Shallow copy: a with-expression shares the same SmsDetails and EmailDetails objects, so
        // changing a detail on the copy also changes it on the original.
        this.AccountId = original.AccountId;
        this.Name = original.Name;
        this.Handler = original.Handler;
        this.SmsDetails = original.SmsDetails;
        this.EmailDetails = original.EmailDetails;
    }

    /// <summary>
    /// Declaring the copy constructor removes the implicit parameterless one, so it is restored
    /// here for object initializers.
    /// </summary>
    public DeliveryItemCreateForm()
    {
    }
}
