/*
 * Records an audited outbound delivery order in the "DeliveryOrder" table. It links an optional
 * owner, staff member and product, carries a correlation id, and holds counters, an Error
 * component and the delivery items. Configure only maps the owner relation; the other navigations
 * follow EF conventions.
 */
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Hr.Definition;

namespace galneTra.Platform.Models.Communication;

[Table("DeliveryOrder")]
[Auditable]
public partial class Delivery : RootEntity<Delivery>, IHaveOwner<long?>, IHaveStaff<long?>, IHaveName, IHaveCorrelation
{
    #region attributes

    public long? OwnerId { get; set; }

    public virtual Account? Owner { get; set; }

    public long? ProductId { get; set; }

    /// <summary>
    /// Not nullable, so an unset correlation is stored as 0 rather than null.
    /// </summary>
    public long CorrelationId { get; set; }

    public long? StaffId { get; set; }

    public string ProductNumber { get; set; }

    public string Name { get; set; }

    public int UnitCount { get; set; }

    public int OrderFailed { get; set; }

    public int Failed { get; set; }

    #endregion

    #region components

    public virtual Error Error { get; set; }

    public virtual ICollection<DeliveryItem> Items { get; set; } = new HashSet<DeliveryItem>();

    /// <summary>
    /// Maps Owner, which this class gets from outside its own body, as many-to-one with no inverse
    /// collection on the owner side. OwnerId is its optional foreign key, so deliveries can exist
    /// with no owner.
    /// </summary>
    public override void Configure(EntityTypeBuilder<Delivery> builder)
    {
        builder.HasOne(e => e.Owner)
               .WithMany()
               .HasForeignKey(e => e.OwnerId)
               .IsRequired(false);
    }

    #endregion
}
