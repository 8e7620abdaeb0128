using System.Linq;
using System.Linq.Expressions;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using SoftFluent.EntityFrameworkCore.DataEncryption;
using galneTra.Platform.Standard.Constructs.Types;
using TimeSpanToTicksConverter = galneTra.Platform.Standard.Helpers.TimeSpanToTicksConverter;

namespace galneTra.Data.Standard.Contexts;

/// <summary>
/// Identity tables keyed by long, plus the Data Protection key store, share one database.
/// </summary>
public abstract class DataContext : IdentityDbContext<Account, IdentityRole<long>, long, IdentityUserClaim<long>,
    IdentityUserRole<long>, IdentityUserLogin<long>, IdentityRoleClaim<long>, IdentityUserToken<long>>, IDataProtectionKeyContext
{
    private readonly Lazy<DbOpsService> _lazyDbOps;
    private readonly Lazy<IEncryptionProvider> _lazyEncryption;

    protected DataContext(DbContextOptions options, Factory factory) : base(options)
    {
        // Lazy so DbOpsService is only built when model creation first needs it, not per context
        // instance.
        _lazyDbOps = new(factory.New<DbOpsService>);
        // Scoped (AddSecurity), so it comes from a scope of its own whichever provider built this context.
        _lazyEncryption = new(factory.NewScoped<IEncryptionProvider>);
    }

    private DbOpsService _dbOps => _lazyDbOps.Value;

    public virtual DbSet<DataProtectionKey> DataProtectionKeys { get; set; } = null!;

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        configurationBuilder.Properties<decimal>()
            .HavePrecision(18, 4);
        configurationBuilder.Properties<decimal?>()
            .HavePrecision(18, 4);
        configurationBuilder.Properties<EntityKind>()
            .HaveConversion<EntityKindToStringConverter, EntityKindValueComparer>();
        // Enums in general are stored as their names; EntityKind is given its own converter and
        // comparer just before this.
        configurationBuilder.Properties<Enum>()
            .HaveConversion<string>();
        configurationBuilder.Properties<Id>()
            .HaveConversion<IdToLongConverter>();
        configurationBuilder.Properties<Id?>()
            .HaveConversion<NullableIdToLongConverter>();
        // Lets queries compare a long column with an Id value (the column is converted to Id).
        configurationBuilder.DefaultTypeMapping<Id>()
            .HasConversion<IdToLongConverter>();

        // SQLite cannot order or compare DateTimeOffset or decimal natively, so these map to UTC
        // ticks and double; double loses precision beyond about 15 significant digits.
        if (Database.IsSqlite())
        {
            // When adding migration for IsSqlite database server, the migration's model snapshot contains
            // an entity (i.e. {migration}.Designer.cs) type of (nullable => as is) DateTimeOffset property.
            // Truly, it will fail when updating sqlite database without applying a value converter chain.
            // An ambient conversion "HaveColumnType" is required to avoid misinterpretation of IsTimestamp = "True"
            configurationBuilder.Properties<DateTimeOffset?>()
                .HaveColumnType("BIGINT")
                .HaveConversion<NullableDateTimeOffsetToUtcDateTimeTicksConverter>();
            configurationBuilder.Properties<DateTimeOffset>()
                .HaveColumnType("BIGINT")
                .HaveConversion<DateTimeOffsetToUtcDateTimeTicksConverter>();
            configurationBuilder.Properties<decimal?>()
                .HaveConversion<double?>();
            configurationBuilder.Properties<decimal>()
                .HaveConversion<double>();
        }
        else
        {
            // Outside SQLite, TimeSpan is stored as a tick count.
            configurationBuilder.Properties<TimeSpan?>()
                .HaveConversion<NullableTimeSpanToTicksConverter>();
            configurationBuilder.Properties<TimeSpan>()
                .HaveConversion<TimeSpanToTicksConverter>();
        }
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // On SQLite, Sequence maps onto the engine's own sqlite_sequence table, which migrations
        // must never create or drop.
        if (Database.IsSqlite())
            modelBuilder.Entity<Sequence>()
                .ToTable("sqlite_sequence", v => v.ExcludeFromMigrations());
        else
            modelBuilder.Entity<Sequence>();

        modelBuilder.Entity<Error>()
            .Property(v => v.Instance)
            .HasConversion(ValueConverters.ObjectConverter, ValueConverters.ObjectComparer);

        modelBuilder.Entity<Error>()
            .Property(v => v.Errors)
            .HasConversion(ValueConverters.DictionaryConverter, ValueConverters.DictionaryComparer);

        modelBuilder.Entity<DataProtectionKey>(e =>
        {
            // The key table is excluded from migrations, so it has to exist or be created by other
            // means.
            e.ToTable("DataProtectionKeys", v => v.ExcludeFromMigrations());
        });

        // Entities with a SchemaBuilder configure themselves; the rest are registered with default
        // mapping.
        foreach (var entityDefinition in EntityKind.Entities().Where(entityDefinition => entityDefinition?.Type is not null))
            if (entityDefinition!.SchemaBuilder is not null)
                entityDefinition.SchemaBuilder?.Invoke(modelBuilder);
            else
                modelBuilder.Entity(entityDefinition.Type!);

        // Runs after the entity registrations above, so they exist before identity and
        // configurations are applied.
        _dbOps.ConfigureIdentity(modelBuilder);
        // ClientCascade deletes tracked dependents in memory instead of relying on database
        // cascades.
        _dbOps.ApplyConfigurations(modelBuilder, DeleteBehavior.ClientCascade);
        // [Encrypted] columns are stored encrypted by the registered provider and read back plain.
        modelBuilder.UseEncryption(_lazyEncryption.Value);

        // Seeded platform account with Id 1 references itself as creator and editor, so these
        // audit fields never point to a missing account.
        modelBuilder.Entity<Account>().HasData(new Account
        {
            Id = 1,
            CreatedBy = 1,
            EditedBy = 1,
            FirstName = "Platform",
            // A fixed stamp (the one M003 gives this row) keeps the model the same each time it is built.
            ConcurrencyStamp = "c672fcba-54f2-492c-8bf5-d7bd0821bdb6"
        });
    }
}
