#region Using directives

using System;
using System.ComponentModel.DataAnnotations;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Payments.Shared;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Security.Approvals;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;


#endregion

namespace galneTra.Platform.Models.Hr
{
	/// <summary>
	///   A staff is a person who works for an organization
	/// </summary>
	[Auditable]
	[Display(Name        = nameof(Lang.Staff), ResourceType = typeof(Lang),
	         Description = nameof(Lang.A_staff_is_a_person_who_works_for_an_organization))]
	[Approval(ApprovalMethod.Delete        |
	          ApprovalMethod.Undelete      |
	          ApprovalMethod.Enable        |
	          ApprovalMethod.Disable       |
	          ApprovalMethod.Update
	)]
	public partial class Staff : RootEntity<Staff>,
	                             IHaveAccount,
	                             IHaveFullName,
	                             IHaveApproval,
	                             IHaveOrganization,
	                             IHaveAccountBook<long?>
	{
		/// <summary>
		/// The full name of the account
		/// </summary>
		public long OrganizationId { get; set; }
		public virtual Organization Organization { get; set; }
		public long? AccountBookId { get; set; }
		public virtual AccountBook AccountBook { get; set; }
		public string? Department { get; set; }
		public string? Qualification { get; set; }
		public TimeInterval Period { get; set; }
		public PreRegistration? PreRegistration { get; set; }

		public string FullName
		{
			// Returns null when the account is not loaded or not set.
			get { return Account?.FullName; }
		}

		public override void Configure(EntityTypeBuilder<Staff> builder)
		{
			// Each account book belongs to at most one staff member. Deleting the book does not
			// cascade to the staff row.
			builder.HasOne(e => e.AccountBook)
			       .WithOne()
			       .HasForeignKey<Staff>(e => e.AccountBookId)
			       .OnDelete(DeleteBehavior.NoAction);

			builder.HasOne(e => e.Supervisor)
			       .WithMany();

			builder.HasOne(e => e.JobPosition)
			       .WithOne()
			       .HasForeignKey<Staff>(e => e.JobPositionId)
			       .IsRequired(false);

			// Every staff row needs an account. Deleting the account does not cascade.
			builder.HasOne(e => e.Account)
			       .WithMany(e => e.Staffs)
			       .IsRequired()
			       .OnDelete(DeleteBehavior.NoAction);

			builder.HasOne(e => e.Organization)
			       .WithMany(e => e.Staffs)
			       .IsRequired()
			       .OnDelete(DeleteBehavior.NoAction);

			// Refines the supervisor relation declared above: a staff member may have no
			// supervisor, and deleting a supervisor does not cascade to subordinates.
			builder.HasOne(e => e.Supervisor)
			       .WithMany()
			       .IsRequired(false)
			       .OnDelete(DeleteBehavior.NoAction);

			// Refines the job position relation above: deleting a position does not cascade to the
			// staff row.
			builder.HasOne(e => e.JobPosition)
			       .WithOne()
			       .IsRequired(false)
			       .OnDelete(DeleteBehavior.NoAction);

			// At most one staff row per organization and account. The WhenNotDeleted filter means
			// deleted rows do not block adding the same account again.
			builder.HasIndex("OrganizationId", "AccountId")
			       .WhenNotDeleted()
			       .IsUnique();

			// Account is loaded with every staff query, so FullName works without an explicit
			// Include.
			builder.Navigation(e => e.Account)
			       .AutoInclude();

			builder.Navigation(e => e.JobPosition)
			       .AutoInclude();
		}

		/// <summary>
		///   Determines whether the specified object is equal to this instance.
		/// </summary>
		/// <returns>
		///   true if the specified object is equal to this instance; otherwise, false.
		/// </returns>
		/// <param name="obj">The object to compare with this instance.</param>
		public override bool Equals(Object obj)
		{
			// A non-Staff object becomes null here, which the typed overload is expected to treat
			// as unequal.
			return Equals(obj as Staff);
		}

		/// <summary>
		///   Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		///   A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
		/// </returns>
		public override int GetHashCode()
		{
			// Hashes by Id only, so instances with equal Ids land in the same bucket.
			return Id.GetHashCode();
		}
	}
}
