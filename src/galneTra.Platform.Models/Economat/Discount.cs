/*
 * Models a discount that can hold a percentage, an optional Money amount, or both, over an
 * optional date window. It links to many pricings through the join table configured on Pricing.
 * The amount is loaded with every query. Equality and hashing extend the base identity with the
 * discount's scalar fields.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Economat;

public class Discount : RootEntity<Discount>, IHaveName, IDateRange, IHaveDescription, IHaveNumber, ICanBeEnabled
{
    #region attributes

    public string Name { get; set; }

    public string Description { get; set; }

    public string Number { get; set; }

    public DateTimeOffset? StartOn { get; set; }

    public DateTimeOffset? EndsOn { get; set; }

    public double? Percent { get; set; }

    public bool IsEnabled { get; set; }

    #endregion

    #region components

    public virtual Money Amount { get; set; }

    public virtual ICollection<Pricing> Pricings { get; set; } = new HashSet<Pricing>();

    public override void Configure(EntityTypeBuilder<Discount> builder)
    {
        // Optional one-to-one keyed by the shadow column "AmountId" on the Discount table. No rule
        // here decides between Amount and Percent when both are set.
        builder.HasOne(e => e.Amount)
               .WithOne()
               .HasForeignKey<Discount>("AmountId")
               .IsRequired(false);
        builder.Navigation(e => e.Amount)
               .AutoInclude(true);
    }

    #endregion


    /// <summary>
    /// Fails as soon as the base comparison fails, then needs every scalar field to match. Amount
    /// and Pricings are not compared, so two discounts differing only in amount count as equal.
    /// </summary>
    public override bool Equals(Discount other)
    {
        if(!base.Equals(other)) return false;
        if(Name != other?.Name) return false;
        if(Description != other?.Description) return false;
        if(Number != other?.Number) return false;
        if(StartOn != other?.StartOn) return false;
        if(EndsOn != other?.EndsOn) return false;
        if(Percent != other?.Percent) return false;
        if(IsEnabled != other?.IsEnabled) return false;

        return true;
    }

    /// <summary>
    /// Hashes the same fields Equals compares, on top of the base hash.
    /// </summary>
    public override int GetHashCode()
        => HashCode.Combine(base.GetHashCode(), Name, Description, Number, StartOn, EndsOn, Percent, IsEnabled);
}
