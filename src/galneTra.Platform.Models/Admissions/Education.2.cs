/*
 * Stores one entry of an account's previous education, covering track, diploma, level, school,
 * mark, honor and a date range, and can carry an approval. Configure links it one-to-many to
 * EduGroups through their Education navigation. It also links it to document files through a
 * relationship that has no navigation back on FileEntry. IsRequired(false) on that link lets a
 * file exist without any education entry.
 */
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using galneTra.Platform.Models.Admissions.Enums;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Schools.Enums;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using Microsoft.EntityFrameworkCore.Metadata.Builders;



namespace galneTra.Platform.Models.Admissions
{
	public partial class Education : RootEntity<Education>, IUserEntity<Account>, IApprovable, IDateRange
	{
		#region Attributes

		public long AccountId { get; set; }


		public string Track { get; set; }


		public string Diploma { get; set; }


		public SchoolLevel Level { get; set; }


		public string StudyLanguage { get; set; }


		/// <summary>
		/// This is plain text, not a link to a School entity.
		/// </summary>
		public string School { get; set; }


		public string Address { get; set; }


		public string Country { get; set; }


        public double Mark { get; set; }


        public Honor Honor { get; set; }


		public string Summary { get; set; }

		
        public bool IsLocked { get; set; }

        /// <summary>
        /// Both bounds are nullable, so either end of the range may be left open.
        /// </summary>
        public DateTimeOffset? StartOn { get; set; }

		public DateTimeOffset? EndsOn { get; set; }


		#endregion

		#region Navigations

		public virtual Account Account { get; set; }

		public virtual Approval Approval { get; set; }


		#endregion

		#region Collections

		public virtual ICollection<EduGroup> EduGroups { get; set; } = new HashSet<EduGroup>();

		public virtual ICollection<FileEntry> Documents { get; set; } = new HashSet<FileEntry>();


		#endregion

		public override void Configure(EntityTypeBuilder<Education> builder)
		{
			#region EduGroups

			builder.HasMany(e => e.EduGroups)
				.WithOne(e => e.Education);

            #endregion

            builder.HasMany(e => e.Documents)
				.WithOne()
                .IsRequired(false);
        }
	}
}
