/*
 * Handles HTTP actions for terms by passing each one to the base controller's AddAsync,
 * UpdateAsync, DeleteAsync or GetAsync helpers, adding only validation or query shape. Add and
 * Update give a callback that loads the owning campaign and returns Error on the first failed
 * rule, else Ok. BySchool and ByStudent stream term models as async sequences: the first through
 * FilterQuery, the second by finding the student's open admissions and then their campaigns'
 * terms.
 */
using galneTra.Platform.API;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Models.Organizations.Campaigns;
using Microsoft.EntityFrameworkCore;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using Microsoft.AspNetCore.JsonPatch;
using galneTra.Platform.Standard.Extensions;
using Lang = galneTra.Platform.Geo.Standard.Lang;
using System.Linq;
using System.Runtime.CompilerServices;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Models.Shared;
using galneTra.Academics.Models.Admissions;
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Academics.Studies.Campaigns
{
    public class TermController(Factory factory) : ApiController<Term, TermModel, TermController>(factory)
    {
        public Task<IActionResult> Add(TermCreateForm form, CancellationToken token)
        => AddAsync(form, async entry =>
        {
            // Including Terms lets the overlap check below see sibling terms; a term whose
            // CampaignId matches no campaign returns an error result.
            var campaign = await _repository.Of<Campaign>(true)
                .Include(e => e.Terms)
                .FirstOrDefaultAsync(e => e.Id == entry.CampaignId, token);
            if(campaign == null)
            return Error(Lang.Academic_campaign_not_found);

            if(entry.Name.IsEmpty())
            return Error(Lang.Term_name_should_not_be_empty);

            if(entry.EndsOn < entry.StartOn)
            return Error(Lang.Start_date_should_not_be_greater_than_end_date);

            // Both ends must fall within the campaign's dates, bounds included, so a campaign
            // running 1 Sep to 30 Jun accepts a term ending 30 Jun.
            if(entry.StartOn < campaign.StartOn || entry.EndsOn > campaign.EndsOn)
            return Error(Lang.term_dates_should_be_in_campaign_year);

            // Deleted terms are skipped. The first clause catches an entry that encloses a term,
            // and the other two catch either end landing inside one, bounds included; with a term
            // of 1–10, an entry of 10–20 is rejected because its StartOn 10 lies within 1..10.
            if(campaign.Terms
            .Where(e => !e.DeletedOn.HasValue)
            .Any(term => entry.StartOn < term.StartOn && entry.EndsOn > term.EndsOn 
            ||  entry.EndsOn >= term.StartOn && entry.EndsOn <= term.EndsOn
            ||  entry.StartOn >= term.StartOn && entry.StartOn <= term.EndsOn))
            return Error(Lang.Campaign_year_terms_should_not_overlaps);
            return Ok;
        });
        public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<TermUpdateForm> patchDocument, CancellationToken token)
        => UpdateAsync(id, patchDocument, 
        async (entry, _) =>  
        {
            // The range check uses the campaign named by the entry's CampaignId.
            var campaign = await _repository.Of<Campaign>(true)
                .FirstOrDefaultAsync(e => e.Id == entry.CampaignId, token);
            if(campaign == null)
            return Error(Lang.Academic_campaign_not_found);

            if(entry.Name.IsEmpty())
            return Error(Lang.Term_name_should_not_be_empty);

            if(entry.EndsOn < entry.StartOn)
            return Error(Lang.Start_date_should_not_be_greater_than_end_date);

            if(entry.StartOn < campaign.StartOn || entry.EndsOn > campaign.EndsOn)
            return Error(Lang.term_dates_should_be_in_campaign_year);

            return Ok;
        });
        public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id);
        public Task<TermModel> Get(Id id, CancellationToken token) => GetAsync<TermModel>(id);
        public async IAsyncEnumerable<TermModel> BySchool(Id schoolId, [FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
        {
            // Keeps only terms whose campaign belongs to the school, loads each term's Campaign,
            // and orders them by end date, earliest first.
            await foreach(var entry in FilterQuery(queryFilter, e => _repository.Of<Term>()
            .Where(x => x.Campaign.SchoolId == schoolId)
            .Include(v => v.Campaign)
            .OrderBy(v => v.EndsOn)))
            yield return entry;
        }
        public async IAsyncEnumerable<TermModel> ByStudent(Id studentId, [EnumeratorCancellation] CancellationToken token)
        {
            var utcNow = DateTimeOffset.Now;

            // Admissions with a null EndsOn count as current; with none, the list is empty and the
            // term query below matches nothing.
            var campaignIds = await _repository.Of<Admission>()
            .Where(e => e.StudentId == studentId && e.EndsOn == null)
            .Select(e => e.CampaignId).ToListAsync(token);
            
            // Both queries are read fully before any item is yielded, so each term is turned into
            // a model in memory through AsModel.
            var entries = await _repository.Of<Term>()
            .Where(e => campaignIds.Contains(e.CampaignId))
            .ToListAsync(token);

            foreach(var entry in entries)
            yield return entry.AsModel;
        }
    }
}
