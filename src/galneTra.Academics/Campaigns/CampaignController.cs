/*
 * Exposes add, read, patch and delete for campaigns through the ApiController base, giving each
 * action a callback that returns success or an error message. A patch is refused when a
 * non-deleted term starts before or ends after the campaign's dates. A delete is refused while
 * non-deleted terms exist, or while active enrollments remain in a campaign that has not yet
 * ended.
 */
using galneTra.Academics.Models.Groups;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Campaigns;

public class CampaignController(Factory factory)
	: ApiController<Campaign, CampaignModel, CampaignCreateForm, CampaignUpdateForm, CampaignController>(factory)
{
	public Task<IActionResult> Add(CampaignCreateForm form, CancellationToken token) =>
		AddAsync<CampaignCreateForm>(form, async entry => Ok);

	public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<CampaignUpdateForm> patchDocument, CancellationToken token) =>
		UpdateAsync<CampaignUpdateForm>(id, patchDocument, async (entry, _) =>
		{
			// Terms with a DeletedOn value are skipped; one live term starting a day before
			// StartOn fails this check.
			if (entry.Terms.Any(t => t.DeletedOn == null && t.StartOn < entry.StartOn))
				return Error(Lang.Campaign_termes_start_before_campaign_year_start
					+ Environment.NewLine
					+ Lang.Please_re_schedule_termes_dates);
			if (entry.Terms.Any(t => t.DeletedOn == null && t.EndsOn > entry.EndsOn))
				return Error(Lang.Campaign_termes_end_after_campaign_year_start
					+ Environment.NewLine
					+ Lang.Please_re_schedule_termes_dates);
			return await OkAsync();
		});

	public Task<CampaignModel> Get(Id id, CancellationToken token) => GetAsync<CampaignModel>(id);

	public Task<IActionResult> Delete(Id id, CancellationToken token) =>
		DeleteAsync(id, async entry =>
		{
			// Any term without DeletedOn blocks deletion, so terms must be deleted first.
			if (entry.Terms.Any(a => !a.DeletedOn.HasValue))
				return Error(Lang.Depending_terms_should_be_deleted_before_deleting_the_campaign);
			var enrollments = _repository.Of<Enrollment>(true);
			// Counts only this campaign's non-deleted enrollments whose Status equals Active,
			// compared as integers.
			var query = enrollments.Where(e => e.CampaignId == entry.Id && e.DeletedOn == null && (int)e.Status == (int)EnrollmentStatus.Active);
			var date = entry.EndsOn;
			// An ended campaign can be deleted whatever enrollments remain; the query runs only
			// when EndsOn is still in the future.
			if (date > DateTimeOffset.UtcNow)
			{
				var count = await query.CountAsync(token);
				if (count > 0)
					return Error(string.Format(R.Can_not_delete__0___because__1__students_are_currently_enrolled_to_it_, entry.Name, count));
			}
			return await OkAsync();
		});
}
