/*
 * Serves class records over the API, handing delete, single fetch and create to the inherited
 * helpers and filtering lists by optional ids. It also finds a class by its discipline and
 * activity pair.
 */
using galneTra.Academics.Models.Studies;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Studies.Classes;
using galneTra.Academics.ViewModels.Studies.Classes.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Studies;

public class ClassController(Factory factory) : ApiController<Class, ClassModel, ClassController>(factory)
{
    /// <summary>
    /// The Id is cast to a nullable long before it goes to the inherited delete helper.
    /// </summary>
    public Task<IActionResult> Delete(Id id, CancellationToken token) => DeleteAsync((long?)id);
    public Task<ClassModel> Get(Id id, CancellationToken token) => GetAsync<ClassModel>((long)id);
    public Task<IActionResult> Add(ClassCreateForm form, CancellationToken token) => AddAsync(form);
    public IAsyncEnumerable<ClassModel> Query([FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        // The desktop lists a group's classes, or a discipline's in a campaign.
        var (groupId, disciplineId, campaignId) = ((long?)queryFilter.GroupId, (long?)queryFilter.DisciplineId, (long?)queryFilter.CampaignId);
        // Each filter id left null skips its condition, so only GroupId 5 returns group 5's
        // classes in every discipline and campaign.
        return _repository.Query<ClassModel>(queryFilter, e => (groupId == null || e.GroupId == groupId)
            && (disciplineId == null || e.DisciplineId == disciplineId) && (campaignId == null || e.CampaignId == campaignId), token: token);
    }
    /// <summary>
    /// Two route segments select a class by discipline and activity, not by its own id.
    /// </summary>
    [HttpGet("{disciplineId}/{activityId}")]
    public async Task<IActionResult> Get(Id disciplineId, Id activityId, CancellationToken token)
    {
        // Only the first matching entry is taken and then mapped to the model.
        var entry = await _repository.FirstAsync(e => e.DisciplineId == disciplineId && e.ActivityId == activityId, token);
        var model = Map<ClassModel>(entry!);

        return OkAt(model);
    }
}
