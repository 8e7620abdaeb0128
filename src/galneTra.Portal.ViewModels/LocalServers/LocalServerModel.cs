/*
 * Read model for a local server: the create form plus pricing, owner, current operation and SMS
 * balance.
 */
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Shared.Operations;
using galneTra.Portal.ViewModels.LocalServers.Forms;
using galneTra.Portal.ViewModels.MarketPlace.Inventories;

namespace galneTra.Portal.ViewModels.LocalServers;

public record class LocalServerModel : LocalServerCreateForm
{
    public Id? PricingId { get; set; }

    public string? PricingName { get; set; }

    public string? OwnerName { get; set; }

    public OperationModel? Operation { get; set; }

    public InventoryBalance? Sms { get; set; }

    /// <summary>
    /// All five added properties are auto-properties, so each must be copied here. A property added
    /// later but left out of this list would come back as null after a with-expression.
    /// </summary>
    protected LocalServerModel(LocalServerModel original) : base(original)
    {
        PricingId = original.PricingId;
        PricingName = original.PricingName;
        OwnerName = original.OwnerName;
        Operation = original.Operation;
        Sms = original.Sms;
    }

    public LocalServerModel() { }
}
