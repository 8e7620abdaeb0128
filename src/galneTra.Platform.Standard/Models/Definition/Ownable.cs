/*
 * Abstract base for EF Core owned types that carry their own Id and an optional OwnerId; it
 * declares itself as the configuration for T, but its Configure adds nothing.
 */
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace galneTra.Platform.Standard.Models.Definition;

[Owned]
public abstract class Ownable<T>:IOwnable,IHaveId,IEntityTypeConfiguration<T> where T : class, IOwnable
{
    public long Id { get; set; }
    public long? OwnerId { get; set; }

    public void Configure(EntityTypeBuilder<T> builder)
    {
        
    }
}
