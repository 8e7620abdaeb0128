/*
 * Persists one education entry owned by an account: track, diploma, level, language, school,
 * country, mark, honor and a summary, with an optional date range and a lock flag. Configure links
 * it to uploaded files and to EduGroup records, so the entity model picks up both one-to-many
 * relationships.
 */
using galneTra.Academics.ViewModels.Admissions.Enums;
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Enums;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using EFC = Microsoft.EntityFrameworkCore;
using PS = galneTra.Platform.Standard;

namespace galneTra.Academics.Models.Admissions;

public class Education : RootEntity<Education>, IUserEntity<Account>, IHaveAccount<long>, IDateRange

{
	public long AccountId { get; set; }
	public string Track { get; set; }
	public string Diploma { get; set; }
	public EducationLevel Level { get; set; }
	public string StudyLanguage { get; set; }
	public string School { get; set; }
	public string Address { get; set; }
	public string Country { get; set; }
	public double Mark { get; set; }
	public Honor Honor { get; set; }
	public string Summary { get; set; }
	public bool IsLocked { get; set; }
	public DateTimeOffset? StartOn { get; set; }
	public DateTimeOffset? EndsOn { get; set; }
	public virtual Account Account { get; set; }
	public override void Configure(EntityTypeBuilder<Education> builder)
	{
		// Files get a nullable shadow key to their education with no navigation back; NoAction
		// tells the database to take no action on that key when an education row is deleted.
		builder.HasMany(e => e.Documents)
		.WithOne()
		.OnDelete(EFC.DeleteBehavior.NoAction)

		.IsRequired(false);
		// The inverse is EduGroup.Education; because EduGroup.EducationId is nullable, a group
		// need not belong to an education.
		builder.HasMany(e => e.EduGroups)
		.WithOne(e => e.Education);
	}
	public virtual EFC.ChangeTracking.ObservableHashSet<EduGroup> EduGroups { get; set; } = new();
	public virtual EFC.ChangeTracking.ObservableHashSet<PS.Models.FileSystems.FileEntry> Documents { get; set; } = new();
}
