/*
 * The stored form of a delivery item, extending the create form with a background-job id, a stock
 * id, a state string, an error and an amount. Its record members follow the same chain as the
 * lower layers and handle these five properties after the create form's.
 */
using System.Text;
using System.Text.Json.Serialization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.ViewModels.Communication.Deliveries;

public record DeliveryItemModel : DeliveryItemCreateForm
{
    /// <summary>
    /// JsonIgnore keeps both ids out of JSON written and read by System.Text.Json. They still take
    /// part in Equals, GetHashCode and ToString, so an instance with either id set no longer equals
    /// the original after a JSON round trip.
    /// </summary>
    [JsonIgnore]
    public Id? BackgroundJobId { get; set; }
    [JsonIgnore]
    public Id? StockId { get; set; }
    public string? State { get; set; }
    public Error? Error { get; set; }
    public Money? Amount { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append(nameof(DeliveryItemModel));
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
        // Runs after the create form's members, so the printed order is the base's members, then
        // the create form's, then these five.
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("BackgroundJobId = ");
        builder.Append(this.BackgroundJobId.ToString());
        builder.Append(", StockId = ");
        builder.Append(this.StockId.ToString());
        builder.Append(", State = ");
        builder.Append(this.State);
        builder.Append(", Error = ");
        builder.Append((object?) this.Error);
        builder.Append(", Amount = ");
        builder.Append((object?) this.Amount);
        return true;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Extends the same hash chain with the same multiplier, in the same property order as
        // Equals below, so equal instances get equal hashes.
        return ((((base.GetHashCode() * -1521134295
            + EqualityComparer<Id?>.Default.GetHashCode(this.BackgroundJobId)) * -1521134295
            + EqualityComparer<Id?>.Default.GetHashCode(this.StockId)) * -1521134295
            + EqualityComparer<string?>.Default.GetHashCode(this.State)) * -1521134295
            + EqualityComparer<Error?>.Default.GetHashCode(this.Error)) * -1521134295
            + EqualityComparer<Money?>.Default.GetHashCode(this.Amount);
    }

    /// <inheritdoc />
    public virtual bool Equals(DeliveryItemModel? other)
    {
        return (object)this == other || base.Equals((DeliveryItemCreateForm)other) && EqualityComparer<Id?>.Default.Equals(this.BackgroundJobId, other.BackgroundJobId) && EqualityComparer<Id?>.Default.Equals(this.StockId, other.StockId) && EqualityComparer<string?>.Default.Equals(this.State, other.State) && EqualityComparer<Error?>.Default.Equals(this.Error, other.Error) && EqualityComparer<Money?>.Default.Equals(this.Amount, other.Amount);
    }

    /// <inheritdoc />
    protected DeliveryItemModel(DeliveryItemModel original)
            : base((DeliveryItemCreateForm) original)
    {
        // Runs after the create form's copy constructor has already copied the inherited
        // properties.
        this.BackgroundJobId = original.BackgroundJobId;
        this.StockId = original.StockId;
        this.State = original.State;
        this.Error = original.Error;
        this.Amount = original.Amount;
    }

    /// <summary>
    /// Restores the public parameterless constructor that the protected copy constructor would
    /// otherwise suppress.
    /// </summary>
    public DeliveryItemModel()
    {
    }
}
