/*
 * Persists a named group that can be linked to one Education record, with an optional date range
 * and its own file entries; Configure adds the file relationship to the entity model.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using EFC = Microsoft.EntityFrameworkCore;
using PS = galneTra.Platform.Standard;

namespace galneTra.Academics.Models.Admissions;

public class EduGroup: RootEntity<EduGroup>,IDateRange
{
	/// <summary>
	/// Nullable, so a group can exist without an education.
	/// </summary>
	public long? EducationId { get; set; }
	public string Group { get; set; }
	public virtual Education Education { get; set; }
	public DateTimeOffset? StartOn { get; set; }
	public DateTimeOffset? EndsOn { get; set; }
	public override void Configure(EntityTypeBuilder<EduGroup> builder)
	{
		// WithOne() leaves FileEntry with no navigation back, so the key to the group is a shadow
		// property; IsRequired(false) lets a file exist without a group.
		builder.HasMany(e => e.Documents)
		.WithOne()
		.IsRequired(false);
	}
	public virtual EFC.ChangeTracking.ObservableHashSet<PS.Models.FileSystems.FileEntry> Documents { get; set; } = new();
}
