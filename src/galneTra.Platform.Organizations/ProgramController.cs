/*
 * Serves program endpoints on top of a generic API controller, and hands adding, patch updates,
 * deleting and single reads to base helpers. Add passes a callback that loads the owning
 * organization and rejects an empty name. ByName and Query read through the repository directly.
 */
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Organizations.Programs;
using galneTra.Platform.ViewModels.Organizations.Programs.Forms;
using galneTra.Platform.API;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Organizations;


public abstract class ProgramController : ApiController<
    Program,
    ProgramModel,
    ProgramCreateForm,
    ProgramUpdateForm,
    ProgramController>

{

    protected ProgramController(Factory factory) : base(factory)
    {
    }

    public Task<IActionResult> Add(ProgramCreateForm form, CancellationToken token)
     => base.AddAsync(form, async (entry) => 
    {  
        
        // The organization is loaded before the name check, so the lookup runs even when the name
        // is empty.
        var organization = await this._repository.Of<Organization>(true).FirstAsync(entry.OrganizationId, token);
        
        if (entry.Name.IsEmpty())
        {
            // The localized format string gets "Name" as the field to report.
            return Result(string.Format(Lang.Add__0__cannot_be_empty_, "Name"));
        }
        
        return Ok;
        
    });
    
    
    /// <summary>
    /// The patch operations target the update form's shape, not the entity itself.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<ProgramUpdateForm> patchDocument)
     => base.UpdateAsync<ProgramUpdateForm>(id, patchDocument);
    
    
    public async Task<IActionResult> Delete(Id id)
    {
        return await base.DeleteAsync(id);
    }
    
    public Task<ProgramModel> Get(Id id)
     => base.GetAsync<ProgramModel>(id);
    
    
    public async Task<IActionResult> ByName([FromQuery] string name, CancellationToken token)
    {
        // Both sides are lowercased, so a query for "Alpha" matches a stored "alpha"; only the
        // first match is returned.
        var program = await this._repository.Of<Program>(true).Where(e => e.Name.ToLower() == name.ToLower()).FirstAsync(token);
        // The found program must still pass the read check before it is mapped.
        await EnsureCanRead(program);
        return OkAt(Map<ProgramModel>(program));
    }
    
    public async IAsyncEnumerable<ProgramModel> Query(Id organizationId, [FromQuery] PagingFilter pagingFilter, [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        // Paging comes from the query string, while the organization comes from the method
        // argument.
        var filter = new SearchFilter(pagingFilter) { OrganizationId = organizationId };
        long? organization = filter.OrganizationId;
        // Items are yielded one at a time as the base query produces them, and the token stops the
        // enumeration.
        await foreach (var item in Query<ProgramModel>(filter, e => e.OrganizationId == organization).WithCancellation(token))
        {
            yield return item;
        }

    }

}
