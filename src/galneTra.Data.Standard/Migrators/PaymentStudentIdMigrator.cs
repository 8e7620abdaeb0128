/*
 * Moves each payment that names a student onto that student's account and school and clears its
 * StudentId, using one context throughout.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard.Migrators;

public class PaymentStudentIdMigrator(IFactory<DataContext> dbFactory, Factory factory) : BaseAPI(factory), IDataMigrator
{
	private readonly IFactory<DataContext> _dbFactory = dbFactory;

	public async Task Migrate(CancellationToken token)
	{
		using var db = _dbFactory.New();

		var invoices = await db.Set<Platform.Models.Economat.Payment>()
			.Where(e => e.StudentId != null)
			.ToListAsync(token);

		foreach (var invoice in invoices)
		{
			// A StudentId with no matching student leaves that payment unchanged and still linked.
			var student = await db.Set<Student>()
				.FirstOrDefaultAsync(e => e.Id == invoice.StudentId, token);

			if (student != null)
			{
				invoice.OwnerId = student.AccountId;
				invoice.SchoolId = student.SchoolId;
				invoice.StudentId = null;

				db.Set<Platform.Models.Economat.Payment>().Update(invoice);

				// Saving per payment keeps earlier updates after a failure; a rerun skips them
				// because their StudentId is null.
				await db.SaveChangesAsync(token);
			}
		}
	}
}
