/*
 * Serves the legal profiles of organizations through API actions. Adding a profile registers an
 * approval, stores that approval's id on the profile, points the organization at the profile, and
 * returns the profile as read back through the organization. Update and Get pass the organization
 * id to OrganizationLegalProfileId and work on the profile id it returns. Query lists profiles,
 * optionally for one organization, and swaps each listed id for a cached value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.ViewModels.Organizations;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Organizations;

public partial class LegalProfileController : ApiController<LegalProfile, LegalProfileModel, LegalProfileCreateForm, LegalProfileUpdateForm, LegalProfileController>
{
    public LegalProfileController(Standard.Constructs.Types.Factory factory) : base(factory) { }
    public Task<IActionResult> Add(LegalProfileCreateForm form, CancellationToken token) => AddAsync(form, entry => ValidateAddAsync(form, entry, token), async entry =>
    {
        // Registers an approval for the owning organization with the four listed state flags
        // combined, fails through Throw if the add fails, and converts the returned value to an
        // Id.
        var approvalId = (await _approvals.Add(form.OrganizationId, entry, Standard.Models.Processing.ActionState.New | Standard.Models.Processing.ActionState.Draft | Standard.Models.Processing.ActionState.Occupied | Standard.Models.Processing.ActionState.Past, token).Throw()).As<Standard.Models.Identifier.Id>();
        await _repository.Of<LegalProfile>(true).Update(entry.Id).Set(o => o.ApprovalId, (long?)approvalId).SaveAsync(token).Throw();
        // Runs after the approval link is saved, so the organization only points at a profile that
        // already carries its ApprovalId.
        await _repository.Of<Organization>(true).Update(form.OrganizationId).Set(o => o.LegalProfileId, entry.Id).SaveAsync(token).Throw();
        // Reads back by organization id, so the response shows the profile as the organization now
        // resolves it.
        var item = await Get(form.OrganizationId, token);
        return OkAt(item);
    });

    /// <summary>
    /// After the patch is applied, a profile whose Name is empty is refused with the localized
    /// message; otherwise Ok lets the update proceed.
    /// </summary>
    public async Task<IActionResult> Update(Standard.Models.Identifier.Id organizationId, [FromBody] JsonPatchDocument<LegalProfileUpdateForm> patchDocument, CancellationToken token) => await UpdateAsync(await OrganizationLegalProfileId(organizationId, token), patchDocument, async (entry, form) =>
        entry.Name.IsEmpty() ? Result(string.Format(Lang.Add__0__cannot_be_empty_, "Name")) : Ok);

    public async Task<LegalProfileModel> Get(Standard.Models.Identifier.Id organizationId, CancellationToken token) => await GetAsync<LegalProfileModel>(
        await OrganizationLegalProfileId(organizationId, token), query => query.OrderBy(v => v.Name));

    public async IAsyncEnumerable<LegalProfileModel> Query([FromQuery] Standard.Models.SearchFilter searchFilter, [EnumeratorCancellation] CancellationToken token)
    {
        // Approval and its operation are loaded with each profile so the listed models carry
        // approval details; results are sorted by name.
        // The profiles of the asked organization: the organization names its profile.
        long? organizationId = searchFilter.OrganizationId;
        var organizations = _repository.Db().Set<Organization>();
        // A null OrganizationId lets every profile through. Each yielded model is a record copy
        // whose Id comes from Cached under the "LegalProfile" key and the item's own id.
        await foreach (var item in Query<LegalProfileModel>(searchFilter, filterBy: e => organizationId == null || organizations.Any(o => o.Id == organizationId && o.LegalProfileId == e.Id), query => query.Include(v => v.Approval).ThenInclude(v => v.Operation).OrderBy(v => v.Name)).WithCancellation(token)) yield return item with { Id = await Cached("LegalProfile", item.Id, () => ResolveLegalProfileIdAsync(item, token)) };
    }
}
