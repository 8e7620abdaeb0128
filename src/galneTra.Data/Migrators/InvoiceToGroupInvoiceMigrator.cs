/*
 * Links every billing plan that has no campaign to the campaign with the latest end date, saving
 * each plan separately.
 */
using galneTra.Data.Standard;
using galneTra.Data.Standard.Contexts;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Data.Migrators;

public class InvoiceToGroupInvoiceMigrator(
    IFactory<DataContext> dbFactory,
    Factory factory) : BaseAPI(factory), IDataMigrator
{
    private readonly IFactory<DataContext> _dbFactory = dbFactory;

    public async Task Migrate(CancellationToken token)
    {
        using var db = _dbFactory.New();
        // If two campaigns share the latest EndsOn, this query does not fix which of them is
        // chosen.
        var lastCampaign = await db.Set<Campaign>().OrderByDescending(e => e.EndsOn).FirstOrDefaultAsync(token);
        // With no campaigns at all there is nothing to link, so the plans are left unchanged.
        if (lastCampaign == null) return;
        var billingPlans=await db.Set<BillingPlan>().Where(e => e.CampaignId == null).ToListAsync(token);

        foreach (var billingPlan in billingPlans)
        {
            billingPlan.CampaignId = lastCampaign.Id;
            db.Set<BillingPlan>().Update(billingPlan);
            await db.SaveChangesAsync(token);
        }
    }
}
