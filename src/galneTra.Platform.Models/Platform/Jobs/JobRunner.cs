/*
 * Records a machine that runs background jobs, with its name, host machine, tags and operation
 * history. Tags are stored in a single string column through ValueConverters.ListConverter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Platform.Jobs;

[Table("JobRunners")]
internal class JobRunner : RootEntity<JobRunner>, IHaveName, IHaveDescription
{
    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public string MachineName { get; set; } = null!;
    /// <summary>
    /// Starts as null, so it must be assigned before saving.
    /// </summary>
    public List<string> Tags { get; set; } = null!;

    public override void Configure(EntityTypeBuilder<JobRunner> builder)
    {
        builder.Property(e => e.Tags)
            .HasConversion<string>(ValueConverters.ListConverter, new ValueComparer<List<string>>(
                (c1, c2) => c1 == null ? c2 == null : c2 != null && c1.SequenceEqual(c2),
                c => c == null ? 0 : c.Aggregate(0, (a, v) => HashCode.Combine(a, v == null ? 0 : v.GetHashCode())),
                c => c == null ? null! : c.ToList()));

        // Each Operation links back through RunnerEntryId. The relationship is configured without
        // a navigation from Operation to the runner.
        builder.HasMany(e => e.History)
            .WithOne().HasForeignKey(e => e.RunnerEntryId);
    }

    public virtual ICollection<Operation> History { get; set; } = new HashSet<Operation>();
}
