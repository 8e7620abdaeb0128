/*
 * Serves academic-year periods, passing each action's business check as a callback that returns Ok
 * or Error. Add rejects same-named, overlapping periods within one section. Update rechecks the
 * patched period for an empty name, duplicate names and terms outside its dates. Delete refuses
 * while live terms, or started enrollments of an unfinished period, remain. Query searches by
 * name, and Terms streams a period's terms for an optional date.
 */
using galneTra.Platform.API;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Studies.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Studies.Campaigns;

public class CampaignController(Factory factory) : ApiController<Campaign, CampaignModel, CampaignController>(factory)
{
    public async Task<IActionResult> Add(CampaignCreateForm form, CancellationToken token)
    {
        return await AddAsync(form, async entry =>
        {
            // The check is skipped when no section is set. The date clauses catch containment, a
            // start inside, or an end inside an existing period; against 1 Sep–30 Jun, a new 1
            // Aug–15 Sep is caught by the third clause.
            if ((Id)entry.SectionId != default(Id)
            && await _repository.AnyAsync(campaign => campaign.SectionId == entry.SectionId
                  && campaign.Name == entry.Name &&
                ((entry.StartOn < campaign.StartOn && entry.EndsOn > campaign.EndsOn) ||
                (entry.StartOn >= campaign.StartOn && entry.StartOn <= campaign.EndsOn) ||
                (entry.EndsOn >= campaign.StartOn && entry.EndsOn <= campaign.EndsOn))
            , token))
            {
                return Error(Lang.Campaign_with_same_section_can_not_overlap);
            }
            return Ok;
        });
    }

    public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<CampaignUpdateForm> patchDocument, CancellationToken token)
    {
        return await UpdateAsync(id, patchDocument, async (entry, form) =>
        {
            entry.SectionId ??= default;
            if (entry.Name.IsEmpty())
            {
                return Error(Lang.Campaign_name_can_not_be_empty);
            }
            // Unlike Add, this ignores dates: any other period in the same section with this name
            // is rejected. Excluding entry.Id keeps the period from matching itself.
            bool isSimilar = await _repository.AnyAsync(e => e.Id != entry.Id && e.SectionId == entry.SectionId && e.Name == entry.Name, token);
            if (isSimilar)
            {
                return Error(Lang.Campaign_with_same_name_exist_);
            }
            // Only terms without DeletedOn count. A term starting before the period, or ending
            // after it in the next check, blocks the update, so shrinking a period requires
            // rescheduling its terms first.
            if (entry.Terms.Any(t => !t.DeletedOn.HasValue && t.StartOn < entry.StartOn))
            {
                return Error($"{Lang.Campaign_termes_start_before_campaign_year_start}{Environment.NewLine}{Lang.Please_re_schedule_termes_dates}");
            }
            if (entry.Terms.Any(t => !t.DeletedOn.HasValue && t.EndsOn > entry.EndsOn))
            {
                return Error($"{Lang.Campaign_termes_end_after_campaign_year_start}{Environment.NewLine}{Lang.Please_re_schedule_termes_dates}");
            }
            return await OkAsync();
        });
    }

    /// <summary>Whether the organization has any campaign.</summary>
    public Task<bool> Any(Id id, CancellationToken token) => _repository.AnyAsync(e => e.OrganizationId == (long)id, token);

    public async Task<CampaignModel> Get(Id id, CancellationToken token)
    {
        return await GetAsync<CampaignModel>(id);
    }

    public async Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        return await DeleteAsync(id, async entry =>
        {
            await _repository.Db().Entry(entry).Collection(e => e.Terms!).LoadAsync(token);
            if (entry.Terms.Any(a => !a.DeletedOn.HasValue))
            {
                return Error(Lang.Depending_terms_should_be_deleted_before_deleting_the_campaign);
            }
            // The enrollment check applies only to periods that have not yet ended, so past
            // periods can be deleted despite started enrollments.
            if (entry.EndsOn > DateTimeOffset.UtcNow)
            {
                if (_repository.Of<Enrollment>().Any(e => e.CampaignId == entry.Id && !e.DeletedOn.HasValue && e.Status == EnrollmentStatus.Accepted))
                {
                    int enrolledCount = _repository.Of<Enrollment>().Count(e => e.CampaignId == entry.Id && !e.DeletedOn.HasValue && e.Status == EnrollmentStatus.Accepted);
                    return Error($"{string.Format(Lang.Can_not_delete__0___because__1__students_are_currently_enrolled_to_it_, entry.Name, enrolledCount)}");
                }
            }
            return await OkAsync();
        });
    }
    public IAsyncEnumerable<CampaignModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // The search text, when given, is matched against the period name or the name of its section's parent.
        long? organizationId = queryFilter.OrganizationId?.Value;
        return _repository.Query<CampaignModel>(queryFilter
            , campaign => (queryFilter.Search == null || campaign.Section!.Name.Contains(queryFilter.Search!) || campaign.Name.Contains(queryFilter.Search!))
                && (organizationId == null || campaign.OrganizationId == organizationId), token: token);
    }

    public async IAsyncEnumerable<Platform.ViewModels.Organizations.Campaigns.Terms.TermModel> Terms(Id campaignId, DateTimeOffset? date, [EnumeratorCancellation] CancellationToken token)
    {
        var terms = _repository.Of<Platform.Models.Organizations.Campaigns.Term>();
        // A null date returns all of the period's terms; otherwise only terms whose range includes
        // the date, with both ends inclusive.
        await foreach (var term in terms.Query<Platform.ViewModels.Organizations.Campaigns.Terms.TermModel>(null, null, null, campaign =>
            campaign
                   .Where(term => term.CampaignId == (long)campaignId && (!date.HasValue || term.StartOn <= date) &&
                   (!date.HasValue || term.EndsOn >= date))
                   .OrderByDescending(c => c.EndsOn), token))
        {
            yield return term;
        }
    }
}
