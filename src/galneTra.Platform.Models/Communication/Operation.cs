using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Currencies;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using EntityKind = galneTra.Platform.Standard.Models.Entities.EntityKind;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace galneTra.Platform.Models.Communication;
/// <summary>
/// Represents an operation
/// </summary>
public class Operation : RootEntity<Operation>, IOperation, IEntityAction<EntityKind, EntityAction>,
    IDateRange, IHaveName, IHaveDescription, IHaveNumber
{
    /// <summary>
    /// Progress is not limited to 0–100 here; null means no progress has been reported.
    /// </summary>
    public int? Percent { get; set; }
    /// <summary>
    /// RunnerEntry, That currently processing this operation
    /// </summary>
    public long? RunnerEntryId { get; set; }
    /// <summary>
    /// रकम निर्धारण
    /// </summary>
    public long? AmountId { get; set; }
    /// <summary>
    /// कुल निर्धारित रकम में से भुक्तानी होने वाली राशि
    /// </summary>
    public long? PaymentId { get; set; }
    /// <summary>
    /// Error that might have caused the operation to fail or
    /// cause the operation to succeed
    /// </summary>
    public long? ErrorId { get; set; }
    /// <summary>
    /// Error is set both when an operation fails and when an error leads it to succeed, so its
    /// presence alone does not tell the outcome.
    /// </summary>
    public virtual Error Error { get; set; }
    public virtual Money Cost { get; set; }
    public virtual Payment? Payment { get; set; }
    /// <summary>
    /// The collection of items the <see cref="Action"/> is going to be performed against
    /// </summary>
    public virtual ObservableHashSet<DbObject> Items { get; set; } = new();
    public virtual ObservableHashSet<Notification> Notifications { get; set; } = new();
    #region Processing
    public ActionPriority? Priority { get; set; }
    /// <summary>
    /// The time to execute the Action
    /// </summary>
    public TimeSpan? Timeout { get; set; }
    /// <summary>
    /// The delay between retries
    /// </summary>
    public TimeSpan? Delay { get; set; }
    /// <summary>
    /// The number of times to retry the Action
    /// </summary>
    public int? RetryCount { get; set; }
    /// <summary>
    /// The Tags that describes the category of the Actions, that can be implemented with generics
    /// Something like Fundamental
    /// </summary>
    public List<string> Tags { get; set; }
    #endregion
    #region IDateRange
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    #endregion
    #region HaveNameDescription
    public string? Description { get; set; }
    public string Name { get; set; }
    public string Number { get; set; }
    #endregion
    #region IEntityAction
    /// <summary>
    /// Id of the first item in this operation
    /// </summary>
    public long? EntityId { get; set; }
    public EntityKind Entity { get; set; }
    public EntityAction Action { get; set; }
    #endregion
    #region IActionState
    /// <summary>
    /// The state of the Action
    /// </summary>
    public ActionState State { get; set; }
    /// <summary>
    /// Step and MaxSteps are nullable and nothing here keeps Step within MaxSteps.
    /// </summary>
    public int? MaxSteps { get; set; }
    public int? Step { get; set; }
    public string? StepName { get; set; }
    #endregion
    public override void Configure(EntityTypeBuilder<Operation> builder)
    {
        // HasIndex returns the index on Number, creating it if needed, and its properties are then
        // used to remove it. Operation therefore ends up with no index on Number, and duplicate
        // numbers are allowed by the database.
        builder.Metadata.RemoveIndex(
    builder.HasIndex(nameof(Number)).IsUnique(true).Metadata.Properties);
        // The error, cost and payment are each one-to-one with the key stored on Operation. A
        // given Error, Money or Payment row can back only one operation.
        builder.HasOne(e => e.Error).WithOne()
            .HasForeignKey<Operation>($"{nameof(Error)}Id")
            .IsRequired(false);
        // Cost is keyed by AmountId rather than a CostId, so the column name differs from the
        // navigation name.
        builder.HasOne(e => e.Cost).WithOne()
            .HasForeignKey<Operation>(e => e.AmountId)
            .IsRequired(false);
        builder.HasOne(e => e.Payment).WithOne()
            .HasForeignKey<Operation>(e => e.PaymentId)
            .IsRequired(false);
        // Each item gets a shadow foreign key to its operation, so an item belongs to at most one
        // operation.
        builder.HasMany(e => e.Items).WithOne();
        // Tags is stored as one column through ListConverter. The value comparer lets changes
        // inside the list be detected, not just replacing the list.
        builder.Property(e => e.Tags).HasConversion(ValueConverters.ListConverter,
            new ValueComparer<List<string>>(
                (a, b) => a == null ? b == null : b != null && a.SequenceEqual(b),
                v => v == null ? 0 : v.Aggregate(0, (h, s) => HashCode.Combine(h, s == null ? 0 : s.GetHashCode())),
                v => v == null ? null : v.ToList()));
        builder.Navigation(e => e.Error).AutoInclude();
        builder.Navigation(e => e.Cost).AutoInclude();
        builder.Navigation(e => e.Payment).AutoInclude();
        // Error, cost, payment and all items load with every operation query. Large item sets make
        // each operation read and each notification read heavier.
        builder.Navigation(e => e.Items).AutoInclude();
    }
}
