/*
 * Maps a staff member as an Entity Framework Core entity that belongs to one school and one
 * account, with an optional supervisor, approval and current job position. Configure wires the
 * navigations into the model. Schedules taught, privileges, marks and assiduities are one-to-many
 * links. The current job position is a one-to-one link keyed from the job position's side.
 * Supervising and Grading are two many-to-many links to schedules, each stored in its own join
 * table. Account and JobPosition are auto-included, so every staff query loads them without an
 * explicit Include.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Social;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Hr;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Standard.Models.Definition;



namespace galneTra.Platform.Models.Hr
{
	public partial class Staff : RootEntity<Staff>, IUserEntity<Account>, IApprovable, IHaveNumber, IHaveSchool<long?>
	{
		#region Attributes

		/// <summary>
		/// Null for staff of an organization that no school has yet (the organization's first staff).
		/// </summary>
		public long? SchoolId { get; set; }


		/// <summary>
		/// Null when the staff member has no supervisor; the self-reference is set up in Configure
		/// with no inverse collection.
		/// </summary>
		public long? SupervisorId { get; set; }

		public long? JobPositionId { get; set; }

		/// <summary>
		/// Null until an approval is attached; the link has no inverse collection, so several staff
		/// rows may share one approval.
		/// </summary>
		public long? ApprovalId { get; set; }

		public long AccountId { get; set; }


		public string Number { get; set; }


		#endregion

		#region Navigations

		public virtual School School { get; set; }

		public virtual Staff Supervisor { get; set; }

		public virtual Approval Approval { get; set; }

		public virtual Availability Availability { get; set; }

		public virtual Account Account { get; set; }

		public virtual JobPosition JobPosition { get; set; }


		#endregion

		#region Collections

		public virtual ICollection<Discipline> Disciplines { get; set; } = new HashSet<Discipline>();

		public virtual ICollection<Schedule> Schedules { get; set; } = new HashSet<Schedule>();

		/// <summary>
		/// Supervising and Grading both hold schedules, but each is stored in a join table named
		/// after the property, apart from Schedules, which follows the schedule's Teacher link.
		/// </summary>
		public virtual ICollection<Schedule> Supervising { get; set; } = new HashSet<Schedule>();

		public virtual ICollection<Schedule> Grading { get; set; } = new HashSet<Schedule>();

		/// <summary>
		/// Past job positions are linked through a shadow key named ExperiencesStaffId, which keeps
		/// this relationship on a different column from the StaffId used for the current job
		/// position.
		/// </summary>
		public virtual ICollection<JobPosition> Experiences { get; set; } = new HashSet<JobPosition>();

		public virtual ICollection<Activity> Activities { get; set; } = new HashSet<Activity>();

		public virtual ICollection<Approval> Approvals { get; set; } = new HashSet<Approval>();

		public virtual ICollection<Rating> Ratings { get; set; } = new HashSet<Rating>();

		public virtual ICollection<Assiduity> Assiduities { get; set; } = new HashSet<Assiduity>();

		public virtual ICollection<Mark> Marks { get; set; } = new HashSet<Mark>();

		public virtual ICollection<Salary> Salaries { get; set; } = new HashSet<Salary>();

		public virtual ICollection<Paycheck> Paychecks { get; set; } = new HashSet<Paycheck>();



		#endregion

	}
}
