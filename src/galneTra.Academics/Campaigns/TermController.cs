using System.Runtime.CompilerServices;
using AutoMapper;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns.Terms;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Campaigns;

public class TermController : ApiController<Term, TermModel, TermController>
{
    public TermController(Factory factory) : base(factory) { }

    /// <summary>
    /// Adds a new term. Validates required fields and that the given date range falls within the campaign.
    /// </summary>
    public Task<IActionResult> Add(TermCreateForm form, CancellationToken token)
    {
        return AddAsync(form, entry => Validate(entry, token));
    }

    /// <summary>
    /// Updates a term. Validates required fields and that the given date range falls within the campaign.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<TermUpdateForm> patchDocument, CancellationToken token)
    {
        return UpdateAsync(id, patchDocument, (entry, _) => Validate(entry, token));
    }

    /// <summary>
    /// Deletes a term.
    /// </summary>
    public Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        // The token is accepted here but not passed on, so a cancelled request does not stop the
        // delete.
        return DeleteAsync(id);
    }

    /// <summary>
    /// Gets a term by id.
    /// </summary>
    public Task<TermModel> Get(Id id, CancellationToken token)
    {
        return GetAsync<TermModel>(id);
    }

    /// <summary>
    /// Gets list of terms ordered by end date.
    /// </summary>
    public async IAsyncEnumerable<TermModel> Query([FromQuery] QueryFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // This replaces any orderer the caller set, so listings always come sorted by end date,
        // earliest first.
        long? organizationId = queryFilter.OrganizationId?.Value, campaignId = queryFilter.CampaignId?.Value;
        await foreach (var entry in Query<TermModel>(queryFilter, e => (organizationId == null || e.Campaign.OrganizationId == organizationId)
                           && (campaignId == null || e.CampaignId == campaignId), e => e.Include(v => v.Campaign).OrderBy(v => v.EndsOn)))
            yield return entry;
    }

    private async Task<IActionResult> Validate(Term entry, CancellationToken token)
    {
        // The campaign dates are read before any check runs; a term whose CampaignId matches no
        // campaign returns an error result.
        var campaign = await _repository
                    .Of<Campaign>(true)
                    .Where(e => e.Id == entry.CampaignId)
                    .Select(e => new { e.StartOn, e.EndsOn })
                    .FirstOrDefaultAsync(token);

        if (campaign == null)
            return Error(R.Academic_campaign_not_found);

        if (entry.Name.IsEmpty())
            return Error(Lang.Term_name_should_not_be_empty);

        // Equal start and end dates pass, so a one-day term is allowed.
        if (entry.EndsOn < entry.StartOn)
            return Error(R.Start_date_should_not_be_greater_than_end_date);

        // Both bounds are inclusive, so a term may start on the campaign's first day and end on
        // its last; a term that is valid on its own but spills past either campaign date is
        // rejected.
        if (entry.StartOn < campaign.StartOn || entry.EndsOn > campaign.EndsOn)
            return Error(Lang.term_dates_should_be_in_campaign_year);

        return Ok;
    }
}
