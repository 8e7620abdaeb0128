/*
 * Serves lessons over the API. Adding a lesson looks up its discipline and campaign, then rejects
 * an empty title. Updating applies a JSON patch and checks the title again. Deleting and reading
 * one lesson go straight to the base controller. A query finds the campaign's organization, checks
 * that the caller may read there, and then streams the matching lessons as models.
 */
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Studies.Lessons;
using galneTra.Academics.ViewModels.Studies.Lessons.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Studies;

public class LessonController(Factory factory) : ApiController<Lesson, LessonModel, LessonController>(factory)
{
    public Task<IActionResult> Add(LessonCreateForm form, CancellationToken token) => AddAsync(form, async entry =>
    {
        // The discipline and campaign that are found are thrown away; these two awaits only look
        // up the given ids before the title check.
        await _repository.Of<Discipline>(true).FirstAsync(entry.DisciplineId, token);
        await _repository.Of<Campaign>(true).FirstAsync(entry.CampaignId, token);

        return entry.Name.IsEmpty() ?
            Error(R.Lesson_title_can_not_be_empty) :
            Ok;
    });

    /// <summary>
    /// The check runs on the entry after the patch, so a patch that blanks the name gets the title
    /// error.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<LessonUpdateForm> patchDocument, CancellationToken token) =>
        UpdateAsync(id, patchDocument, async (entry, _) => entry.Name.IsEmpty() ?
            Error(R.Lesson_title_can_not_be_empty) :
            await OkAsync());

    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync(id);

    public Task<LessonModel> Get(Id id, CancellationToken token) => GetAsync<LessonModel>(id);

    /// <summary>The lessons of a discipline in a campaign, among those the caller may read.</summary>
    public async IAsyncEnumerable<LessonModel> Query([FromQuery] galneTra.Academics.ViewModels.QueryFilter queryFilter,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        // A null discipline id turns off the discipline condition in the query below, but the
        // campaign id is always compared.
        long? disciplineId = queryFilter.DisciplineId?.Value, campaignId = queryFilter.CampaignId?.Value;
        // The lessons are read in the organization of the campaign.
        var organizationId = await _repository.Of<Campaign>(true).Where(e => e.Id == campaignId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token);
        // If the read check fails, the stream ends with no lessons instead of returning an error.
        if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanRead(organizationId))) yield break;
        // All matching lessons are loaded into a list first, and only then is each one mapped and
        // yielded.
        foreach (var item in await _repository.Where(e => (disciplineId == null || e.DisciplineId == disciplineId) && e.CampaignId == campaignId).ToListAsync(token))
            yield return Map<LessonModel>(item);
    }
}
