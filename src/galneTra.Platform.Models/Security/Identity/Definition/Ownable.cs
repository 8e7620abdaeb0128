/*
 * Base type that gives an id and an optional owner to Entity Framework owned types.
 */
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Standard.Models.Definition.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
#nullable enable
namespace galneTra.Platform.Models.Security.Identity.Definition;

/// <summary>
/// Marks derived types as owned, so EF Core stores them as part of their owning entity.
/// </summary>
[Owned]
public abstract class Ownable<T> : IOwnable, IHaveId, IEntityTypeConfiguration<T>
    where T : class, IOwnable
{
    public long Id { get; set; }
    public long? OwnerId { get; set; }

    /// <summary>
    /// Adds no mapping rules, so only conventions and the owning entity's configuration apply.
    /// </summary>
    public void Configure(EntityTypeBuilder<T> builder)
    {
    }
}
