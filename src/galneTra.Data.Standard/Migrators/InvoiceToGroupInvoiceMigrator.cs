/*
 * Gives every billing plan without a campaign the latest-ending campaign, reading and writing
 * through one context from the factory.
 */
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Standard.Migrators;

public class InvoiceToGroupInvoiceMigrator(IFactory<DataContext> dbFactory, Factory factory) : BaseAPI(factory), IDataMigrator
{
	private readonly IFactory<DataContext> _dbFactory = dbFactory;

	public async Task Migrate(CancellationToken token)
	{
		using var db = _dbFactory.New();

		// With no campaigns stored, the method returns before touching any plan.
		Campaign? lastCampaign = await db.Set<Campaign>().OrderByDescending(e => e.EndsOn).FirstOrDefaultAsync(token);

		if (lastCampaign == null)
		{
			return;
		}

		var campaigns = await db.Set<Platform.Models.Economat.BillingPlan>()
			.Where(e => e.CampaignId == null)
			.ToListAsync(token);

		foreach (var c in campaigns)
		{
			c.CampaignId = lastCampaign.Id;
			db.Set<Platform.Models.Economat.BillingPlan>().Update(c);

			// Each plan is saved in its own call, so plans updated before a failure or
			// cancellation stay saved.
			await db.SaveChangesAsync(token);
		}
	}
}
