/*
 * Records one attendance entry for an account in a schedule, logged by a staff member, with
 * presence, excuse and lateness. Schedule, Staff and Account are auto-included on every query, and
 * the Staff link is tied to Staff.Assiduities.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace galneTra.Platform.Models.Examinations
{
	public partial class Assiduity : RootEntity<Assiduity>, IUserEntity<Account>
	{
		#region Attributes

		public long AccountId { get; set; }


		public long ScheduleId { get; set; }


		public long StaffId { get; set; }

		public DateTimeOffset? EventDate { get; set; }


		/// <summary>
		/// Defaults to true, so a new record counts as present unless it is set otherwise.
		/// </summary>
		public bool IsPresent { get; set; } = true;


		public bool IsExcused { get; set; }


		/// <summary>
		/// Defaults to TimeSpan.Zero when it is not set.
		/// </summary>
		public TimeSpan Tardiness { get; set; }


		#endregion

		#region Navigations

		public virtual Schedule Schedule { get; set; }

		public virtual Staff Staff { get; set; }

		public virtual Account Account { get; set; }


		#endregion

		public override void Configure(EntityTypeBuilder<Assiduity> builder)
		{
			builder.Navigation(e => e.Schedule)
				.AutoInclude();


			builder.Navigation(e => e.Staff)
				.AutoInclude();


			builder.HasOne(e => e.Staff)
				.WithMany(e => e.Assiduities);
			
			builder.Navigation(e => e.Account)
				.AutoInclude();
		}
	}
}
