/*
 * Stores a named analytics dashboard, optionally owned by an Account, together with the widgets
 * placed on it.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Analytics;

public partial class Dashboard : RootEntity<Dashboard>, IHaveOwner<long?>
{
    public long? OwnerId { get; set; }
    public virtual Account? Owner { get; set; }
    public string? Name { get; set; }

    #region Config
    public override void Configure(EntityTypeBuilder<Dashboard> builder)
    {
        // The owner is optional: OwnerId may be null, and Account keeps no collection back to its
        // dashboards, hence the empty WithMany().
        builder.HasOne<Account>(e => e.Owner)
            .WithMany()
            .HasForeignKey(e => e.OwnerId)
            .IsRequired(false);
    }
    #endregion

    #region Navigations
    /// <summary>
    /// Pairs with Widget.Dashboard through Widget.DashboardId.
    /// </summary>
    public virtual ICollection<Widget> Widgets { get; set; } = new List<Widget>();
    #endregion
}
