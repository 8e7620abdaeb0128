/*
 * Exposes add, update and get actions for job positions, each handing its input straight to the
 * inherited ApiController helpers.
 */
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.ViewModels.Hr.Jobs;
using galneTra.Platform.ViewModels.Hr.Jobs.Forms;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Payroll
{
    /// <summary>
    /// The type arguments bind the base helpers to the stored job position entity, the model
    /// returned to callers, and this controller.
    /// </summary>
    public class JobPositionController : ApiController<
        galneTra.Platform.Models.Hr.JobPosition,
        JobPositionModel,
        JobPositionController
    >
    {
        public JobPositionController(Factory factory) : base(factory)
        {
        }

        public Task<IActionResult> Add(
            JobPositionCreateForm form,
            CancellationToken token)
        {
            return AddAsync(form);
        }

        public Task<IActionResult> Update(
            Id id,
            [FromBody] JsonPatchDocument<JobPositionUpdateForm> patchDocument,
            CancellationToken token)
        {
            // The Id is cast to long before reaching the base helper, and the patch document comes
            // from the request body.
            return UpdateAsync((long)id, patchDocument);
        }

        public Task<JobPositionModel?> Get(
            Id id,
            CancellationToken token)
        {
            // Get uses the same long conversion of the Id.
            return GetAsync<JobPositionModel>((long)id);
        }
    }
}
