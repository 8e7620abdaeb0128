/*
 * Exposes job positions through the generic ApiController base: adding from a create form,
 * patching through a JSON Patch document, and reading as JobPositionModel. Each action only
 * forwards to the matching base method.
 */
using galneTra.Platform.Models.Academics;
using galneTra.Platform.ViewModels.Academic.Structures;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

using static galneTra.Platform.Standard.Extensions.TaskExtensions;

namespace galneTra.Academics.Payroll;

using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;

public class JobPositionController:ApiController<JobPosition,JobPositionModel,JobPositionController>
{
    public JobPositionController(Factory factory) : base(factory)
    {
    }

    public Task<IActionResult> Add(CreateJobPositionForm form,CancellationToken token)
        => AddAsync(form);
    
    /// <summary>
    /// The patch document is read from the request body and targets UpdateJobPositionForm, not the
    /// entity. The Id is explicitly converted to long for UpdateAsync.
    /// </summary>
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<UpdateJobPositionForm> patchDocument, CancellationToken token)
        => UpdateAsync((long)id, patchDocument);

    public Task<JobPositionModel> Get(Id id, CancellationToken token)
        => GetAsync<JobPositionModel>(id);

}
