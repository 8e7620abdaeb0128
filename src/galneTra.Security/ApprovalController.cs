/*
 * Exposes approval actions over HTTP. Each action passes its route or query values and the
 * request's cancellation token to the injected IApprovalService and returns that service's task
 * unchanged, so the service decides the response. The Factory is handed only to the
 * GenericController base.
 */
using Microsoft.AspNetCore.Mvc;

using System.Threading;
using System.Threading.Tasks;
using galneTra.Security.Identity;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Models.Security.Definition;

namespace galneTra.Security
{
    
    public class ApprovalController : GenericController
    {

        /// <summary>
        /// Set once by the constructor and used by all three actions.
        /// </summary>
        readonly IApprovalService _approvals;

        public ApprovalController
        (
            IApprovalService approvals, 
            Factory factory
        ) : 
        base 
        (
            factory
        )
        {

            _approvals = approvals;

        }

        /// <summary>
        /// Both id and state come from the URL path, while the optional message comes from the
        /// query string.
        /// </summary>
        [HttpPatch("{id}/{state}")]
        public Task<IActionResult> Update(Id id, ActionState state, [FromQuery] string message, CancellationToken token)
        {

            return _approvals.Update(id, state, message, token);

        }

        [HttpPut]
        public Task<IActionResult> Approve(Id id, CancellationToken token)
        {

            return _approvals.Approve(id, token);

        }

        /// <summary>
        /// Unlike Approve, this takes a query-string message and forwards it with the rejection.
        /// </summary>
        [HttpPut]
        public Task<IActionResult> Reject(Id id, [FromQuery] string message, CancellationToken token)
        {

            return _approvals.Reject(id, message, token);

        }

    }

}
