/*
 * Entity for one order line: a quantity of one pricing within an order, with an optional start and
 * end date. Configure ends with a non-unique index on Number and auto-includes the pricing.
 */
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

using static galneTra.Platform.Standard.Models.Processing.ActionState;

namespace galneTra.Cms.Models.Shared;

public class OrderItem :
    RootEntity<OrderItem>,
    IHaveName,
    IHaveNumber,
    IHaveDescription,

    IDateRange

{
    public long PricingId { get; set; } = default!;
    public long OrderId { get; set; } = default!;
    public string Name { get; set; } = default!;
    public string Number { get; set; } = default!;
    public string Description { get; set; } = default!;
    public int Quantity { get; set; } = default!;

    public DateTimeOffset? StartOn { get; set; } = default!;
    public DateTimeOffset? EndsOn { get; set; } = default!;

    public virtual Pricing Pricing { get; set; } = default!;
    public virtual Order Order { get; set; } = default!;

    public override void Configure(EntityTypeBuilder<OrderItem> builder)
    {
        // HasIndex fetches or creates the index on Number and marks it unique. Its property list
        // is then passed to RemoveIndex, which drops that index. The next line adds a plain index
        // instead, so several order lines can share a Number.
        builder.Metadata.RemoveIndex(builder.HasIndex(nameof(Number)).IsUnique().Metadata.Properties);
        builder.HasIndex(nameof(Number));
        builder.Navigation(e => e.Pricing).AutoInclude();
    }
}
