/*
 * Maps a staff member to the database. Configure declares links to holidays, schedules,
 * privileges, disciplines, job position, experiences and marks, plus supervisor and grading links
 * between staff rows, with their delete rules and join tables. Account and JobPosition load with
 * every query.
 */
using galneTra.Platform.Models.Assets;
using galneTra.Platform.Models.Definition;
using galneTra.Platform.Models.Examinations;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Rights;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Hr
{
	/// <summary>
	/// The career minister, rector, teacher, etc.
	/// </summary>
	[Auditable]
	[Approvable]
	public partial class Staff : RootEntity<Staff>, IHaveAccount<long>, IHaveSchool<long>
	{
		/// <summary>
		/// Null when Account is null, as for a Staff built in memory without its account.
		/// </summary>
		public string	FullName	=> Account?.FullName;

		#region ORM

		public override void Configure ( EntityTypeBuilder<Staff> builder )
		{
			// The database does not cascade a staff delete to holidays, and a holiday's key to its
			// staff may be null.
			builder.HasMany ( e => e.Holidays )
				   .WithOne ()
				   .OnDelete ( DeleteBehavior.NoAction ).IsRequired ( false );

			// A single supervisor link with no inverse list. It is separate from the many-to-many
			// Supervising set, which has its own join table.
			builder.HasOne<Staff> ( e => e.Supervisor ).WithMany ();

			builder.HasMany ( e => e.Schedules ).WithOne ( e => e.Teacher );

			builder.HasMany ( e => e.Privileges ).WithOne ( e => e.Staff );

			builder.HasMany ( e => e.Disciplines ).WithMany ( e => e.Staffs );
			
			// A one-to-one foreign key gets a unique index, so one job position goes to at most
			// one staff row.
			builder.HasOne<JobPosition> ( e => e.JobPosition ).WithOne ()
				   .HasForeignKey<Staff> ( e => e.JobPositionId ).IsRequired ( false );

			builder.HasMany ( e => e.Experiences ).WithOne ()
				   .HasForeignKey ( "ExperiencesStaffId" ).IsRequired ( false );

			builder.HasMany ( e => e.Supervising ).WithMany ( e => e.Supervisors )
				   .UsingEntity ( e => e.ToTable ( "Supervising" ) );

			builder.HasMany ( e => e.Grading ).WithMany ( e => e.Graders )
				   .UsingEntity ( e => e.ToTable ( "Grading" ) );

			builder.HasMany ( e => e.Marks ).WithOne ( e => e.Staff )
				   .OnDelete ( DeleteBehavior.NoAction );

			builder.Navigation ( e => e.Account ).AutoInclude ();
			builder.Navigation ( e => e.JobPosition ).AutoInclude ();
		}

		#endregion
	}
}
