/*
 * Maps staff attendance records. Each Assiduity belongs to one Staff and is listed in that staff's
 * Assiduities, and queries always load its schedule, staff and account.
 */
using galneTra.Platform.Models.Common.Definition;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Rights;
using galneTra.Platform.Models.Schedules;
using galneTra.Platform.Models.Security.DataProtection;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Security.LoginHistory;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Definition.Shared;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Examinations
{
	[Auditable]
	public partial class Assiduity : RootEntity<Assiduity>, IHaveAccount<long>, IHaveStaff<long>, IHaveDescription
	{
		#region ORM

		public override void Configure ( EntityTypeBuilder<Assiduity> builder )
		{
			// NoAction means the database does not cascade a staff delete to that staff's
			// attendance records.
			builder.HasOne ( e => e.Staff ).WithMany ( e => e.Assiduities )
				   .OnDelete ( DeleteBehavior.NoAction );

			// Staff also auto-includes Account and JobPosition, so loading an Assiduity pulls
			// those in as well.
			builder.Navigation ( e => e.Schedule ).AutoInclude ();
			builder.Navigation ( e => e.Staff ).AutoInclude ();
			builder.Navigation ( e => e.Account ).AutoInclude ();
		}

		#endregion
	}
}
