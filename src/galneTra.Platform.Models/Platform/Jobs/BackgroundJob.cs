/*
 * Defines a persisted background job: the assembly, type and method to call, stored argument
 * objects, scheduling fields such as cron, delay, start and end times, retry and priority
 * settings, and a history of operations. Configure stores tags in one string column and wires the
 * job to its parameters, generic arguments, culture, history and predecessor. JobAgent describes a
 * machine that runs jobs, with its own tag column and operation history.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Platform.Jobs;

using Communication;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;





using CulturePreference = Standard.Models.Shared.CulturePreference;




public class BackgroundJob : RootEntity<BackgroundJob>, IHaveName, IHaveDescription, IHaveAccount, IHaveNumber, IActionOption, IMethodDefinition
{


    /// <summary>
    /// Links jobs into a chain; PreviousBackgroundJob uses NoAction on delete, so deleting a job
    /// that others point to is not cascaded by the database.
    /// </summary>
    public long? PreviousBackgroundJobId { get; set; }
    public long AccountId { get; set; }
    public string? Description { get; set; }
    public string Name { get; set; } = null!;
    public string? Number { get; set; }
    public string AssemblyName { get; set; } = null!;
    public string TypeName { get; set; } = null!;
    public string MethodName { get; set; } = null!;
    public string? CronExpression { get; set; }
    public bool IsRecurring { get; set; }
    public long? FirstCronJobId { get; set; }
    public bool RemoveOnceCompleted { get; set; }
    public TimeSpan? Timeout { get; set; }
    public TimeSpan? Delay { get; set; }
    public ActionPriority? Priority { get; set; }
    public int? RetryCount { get; set; }
    public DateTimeOffset? StartOn { get; set; }
    public DateTimeOffset? EndsOn { get; set; }
    public virtual BackgroundJob? PreviousBackgroundJob { get; set; }
    public List<string>? Tags { get; set; } = [];
    public virtual ObservableHashSet<DbObject> MethodGenericArguments { get; set; } = [];
    public virtual ObservableHashSet<DbObject> MethodParameters { get; set; } = [];
    public virtual CulturePreference? Culture { get; set; }
    public virtual ObservableHashSet<Operation> History { get; set; } = [];

    public override void Configure(EntityTypeBuilder<BackgroundJob> builder)
    {
        // The comparer lets EF see in-place edits: lists compare element by element, null equals
        // only null, and snapshots are copied with ToList. For example ["a","b"] and ["a","b"] are
        // equal, while null and an empty list are not; a null list hashes to 0.
        builder.Property(e => e.Tags).HasConversion<string>(ValueConverters.ListConverter, new ValueComparer<List<string>?>((a, b) => a == null ? b == null : b != null && a.SequenceEqual(b), c => c == null ? 0 : c.Aggregate(0, (h, s) => HashCode.Combine(h, s)), c => c == null ? null : c.ToList()));
        // MethodParametersId and MethodGenericArgumentsId are shadow keys on DbObject; NoAction
        // means deleting a job does not remove those rows in the database.
        builder.HasMany(e => e.MethodParameters).WithOne().HasForeignKey("MethodParametersId").IsRequired(false).OnDelete(DeleteBehavior.NoAction);
        builder.HasMany(e => e.MethodGenericArguments).WithOne().HasForeignKey("MethodGenericArgumentsId").IsRequired(false).OnDelete(DeleteBehavior.NoAction);
        // History rows are deleted together with their job.
        builder.HasMany(e => e.History).WithOne().HasForeignKey("BackgroundJobId").IsRequired(false).OnDelete(DeleteBehavior.Cascade);
        builder.HasOne(e => e.PreviousBackgroundJob).WithMany().HasForeignKey(e => e.PreviousBackgroundJobId).OnDelete(DeleteBehavior.NoAction).IsRequired(false);
        // BackgroundJob holds the CultureId key, so it is the dependent side: cascade here deletes
        // the job when its CulturePreference is deleted, not the other way round.
        builder.HasOne(e => e.Culture).WithOne().HasForeignKey<BackgroundJob>("CultureId").IsRequired(false).OnDelete(DeleteBehavior.Cascade);

        // Culture, parameters and generic arguments load with every job query; History and
        // PreviousBackgroundJob must be included explicitly.
        builder.Navigation(e => e.Culture).AutoInclude(true);
        builder.Navigation(e => e.MethodParameters).AutoInclude();
        builder.Navigation(e => e.MethodGenericArguments).AutoInclude();
    }
}

[NotMapped]
public class JobAgent : RootEntity<JobAgent>, IHaveName, IHaveDescription
{
    public string MachineName { get; set; } = null!;
    public List<string>? Tags { get; set; }
    public virtual ObservableHashSet<Operation> History { get; set; } = [];

    public new string? Description { get; set; }
    public new string Name { get; set; } = null!;

    public override void Configure(EntityTypeBuilder<JobAgent> builder)
    {
        builder.Property(e => e.Tags).HasConversion<string>(ValueConverters.ListConverter, new ValueComparer<List<string>?>((a, b) => a == null ? b == null : b != null && a.SequenceEqual(b), c => c == null ? 0 : c.Aggregate(0, (h, s) => HashCode.Combine(h, s)), c => c == null ? null : c.ToList()));
        // Operation rows point back to their agent through their RunnerEntryId property.
        builder.HasMany(e => e.History).WithOne().HasForeignKey(e => e.RunnerEntryId);
    }
}
