/*
 * Serves billing plans over HTTP on a generic API controller base, which supplies AddAsync,
 * UpdateAsync, DeleteAsync, GetAsync, _repository and _user. Each write action passes the base a
 * callback that fills in or checks the entry and returns either Ok or an Error result. Invoice and
 * Invoices turn plans into invoice models through ToInvoice. Query returns one name and link id
 * pair for each plan attached to a group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Academics.Finance;

using galneTra.Platform.ViewModels.Finances.Invoices;
using galneTra.Platform.ViewModels.Finances.Invoices.Forms;



using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.Constants.Finances.Invoice;
using galneTra.Platform.Constants.Fund;
using galneTra.Platform.Constants.Invoice;
using galneTra.Platform.Constants.Permissions;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Models.Enum;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;

using galneTra.Platform.Models.Shared;

namespace galneTra.Academics.Finance
{
    public class BillingPlanController : ApiController<BillingPlan, BillingPlanModel, CreateBillingPlanForm, UpdateBillingPlanForm, BillingPlanController>
    {
        /// <summary>
        /// Held for the finance operations of the area, though none of the actions below call it.
        /// </summary>
        private readonly FinanceService _finances;


        public BillingPlanController(
            FinanceService finances,
            Platform.Standard.Constructs.Factory factory
        )
            : base(factory)
        {
           _finances = finances;
        }

        public Task<IActionResult> Add(CreateBillingPlanForm form, CancellationToken token)
        {
            // The callback resolves the group and the campaign from the form before it fills in
            // the new entry.
            return AddAsync(form, async entry =>
            {
               await _repository.Of<Group>(true).EnsureExistAsync(form.GroupId, token);
                
                // The campaign is loaded rather than trusted, so CampaignId comes from a record
                // that was found by the form's id.
                var campaign= await _repository.Of<Campaign>(true).FirstAsync(form.CampaignId, token);
                entry.CampaignId = campaign.Id;
                // Replaces any group links with exactly one link to the form's group. The link
                // sets only GroupId and leaves the plan side to the navigation from the entry.
                entry.Groups = new HashSet<GroupBillingPlan>
                {
                    new GroupBillingPlan
                    {
                        GroupId = form.GroupId,
                    }
                };
                return Ok();
            });
        }

        public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<UpdateBillingPlanForm> patchDocument, CancellationToken token)
        {
            return UpdateAsync(id, patchDocument, async (entry, _) =>
            {
                // Looks for another plan with the entry's current name under the same school,
                // reached through Campaign.SchoolId. Example: plans named "Term 1" in two
                // campaigns of one school clash, but the same name in another school's campaign
                // does not.
                var userExist = await _repository.Of<BillingPlan>(true)
                    .AnyAsync(e => e.Name == entry.Name && e.Id != entry.Id && e.Campaign.SchoolId == entry.Campaign.SchoolId, token);

                if (userExist)
                {
                    return Error(Lang.Bill_with_same_name_exist_for_this_group);
                }

                return await OkAsync();
            });
        }

        public Task<BillingPlanModel> Get(Id id, CancellationToken token) => GetAsync(id);

        public Task<IActionResult> Delete(Id id, CancellationToken token)
        {
            return DeleteAsync(id, async entry =>
            {
                // Only items whose DeletedOn is null block the delete, so soft-deleted items do
                // not count. An empty Items collection lets the delete go ahead.
                if (entry.Items.Any(a => !a.DeletedOn.HasValue))
                {
                    // Both resource names fill the placeholders of the localized message, so the
                    // error names the dependent item type and the invoice type.
                    return Error(string.Format(Lang.Depending__0_s_should_be_deleted_before_deleting__1_, Lang.ResourceManager.GetString("InvoiceItem"), Lang.ResourceManager.GetString("Invoice")));
                }
                return await OkAsync();
            });
        }
        /// <summary>
        /// Loads the first plan that matches the query filter, along with its plan items, and
        /// returns that plan as an invoice.
        /// </summary>
        public async Task<BillingPlanModel> Invoice([FromQuery] QueryFilter queryFilter, CancellationToken token)
        {

                (var entry, var student) = await _repository.Of<BillingPlan>(true)
                        .FirstAsync(
                        filter: queryFilter,
                        selector: (bp, sh) => new
                        {
                            Student = bp.Groups
                                      .SelectMany(gh=>gh.Enrollments)
                                      .Select(gre=>gre.Student) 
                                      .FirstOrDefault(s=> s.Enrollments.Any(se=>se.GroupId==_user.GroupId &&(se.IsActive||se.Minutes.Count>0))) ??
                                        sh.Students
                                        .FirstOrDefault(s => s.Enrollments.Any(e => e.GroupId == _user.GroupId && (e.IsActive || e.Minutes.Count > 0)))
                        }.ToValueTuple(),
                        include: e => e.ThenInclude(v => v.Plan)
                                      .ThenInclude(v => v.Items),
                        token: token);

        return entry.ToInvoice();
    }
    /// <summary>
    /// The group comes from the root of the caller's own group when _user has one. Otherwise it
    /// comes from the query filter. Each plan of that group is then streamed as an invoice.
    /// </summary>
    public async IAsyncEnumerable<BillingPlanModel> Invoices([FromQuery] QueryFilter queryFilter,  [EnumeratorCancellation]CancellationToken token)
        {
            foreach (var item in (await _repository.Of<Group>(true)
                .Where((e) => e.Id == (_user.GroupId.HasValue?_user.GroupId.Value.Root():queryFilter.GetGroupId))
                    .Select(e => e)
                        .FirstAsync(s => s.BillingPlans.Select(b => b.Plan).ToList(), token)))
                { 
                    
                    yield return item.ToInvoice();
                }
            }

          /// <summary>
          /// The status and text filters apply through When, and results are limited to links of
          /// the given group and ordered by link id. Each pair carries the plan name with the
          /// GroupBillingPlan id, not the plan id.
          /// </summary>
          public IAsyncEnumerable<KeyValue<string, Id>> Query(
            Id groupId, [FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token) => _repository
                .Of<GroupBillingPlan>(true)
              .When(queryFilter, (query, filter) => query.Active(filter.Status)
                                                         .Suggest(filter.Text)
                                                         .Include(e => e.Enrollments))
              .Where(ge => ge.GroupId == groupId)

              .Include(v => v.Plan)
              .ThenInclude(v => v.Items)

              .OrderBy(r => r.Id)
              .ShapeAsync(r => new KeyValue<string, Id>(r.Plan.Name, r.Id));
    }
}
