/*
 * Maps an education history entry to its documents and groups. Documents hang off it through an
 * optional foreign key, and each group points back to its Education.
 */
using galneTra.Platform.Models.Academy;
using galneTra.Platform.Models.Assets;
using galneTra.Platform.Models.Definition;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr.Definition;
using galneTra.Platform.Models.Rights;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Dates;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace galneTra.Platform.Models.Admissions
{
	public partial class Education : RootEntity<Education>, IHaveAccount<long>, IDateRange
	{
		#region ORM

		public override void Configure ( EntityTypeBuilder<Education> builder )
		{
			// The database does not cascade an education delete to its documents, and a document's
			// key to its education may be null.
			builder.HasMany ( e => e.Documents ).WithOne ()
				   .OnDelete ( DeleteBehavior.NoAction ).IsRequired ( false );

			builder.HasMany ( e => e.EduGroups ).WithOne ( e => e.Education );
		}

		#endregion
	}
}
