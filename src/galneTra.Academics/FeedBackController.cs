/*
 * Accepts feedback from any caller through the base add pipeline. Its callback first sets the
 * e-mail from the signed-in account, then queues a job that passes the form to the business SDK
 * client, and the job status picks the response.
 */
#region Imports...

using galneTra.Platform.API;
using galneTra.Platform.Models.Social;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Models.Definition.Tasks;
using galneTra.Platform.ViewModels.Communication.FeedBacks.Forms;
using galneTra.Portal.Sdk;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Security.Standard;

#endregion

namespace galneTra.Academics
{
    /// <summary>
    /// Defines a feedback controller class.
    /// </summary>
    public class FeedBackController : ApiController<FeedBack, galneTra.Platform.ViewModels.Communication.FeedBacks.FeedBackModel, CreateFeedBackForm, UpdateFeedBackForm, FeedBackController>
    {
        private readonly IJobQueue _jobQueue;
        private readonly IAccountService _accounts;

        /// <summary>
        /// Creates a new controller instance.
        /// </summary>
        public FeedBackController(IJobQueue jobQueue, IAccountService accounts, Factory factory) : base(factory)
        {
            _jobQueue = jobQueue;
            _accounts = accounts;
        }

        /// <summary>
        /// Adds a new feed back.
        /// </summary>
        /// <param name="form">The feed back input.</param>
        /// <param name="token">The cancellation token.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        [AllowAnonymous]
        public Task<IActionResult> Add(CreateFeedBackForm form, CancellationToken token)
        {
            return base.AddAsync(form, async feedBack =>
            {
                // Anonymous callers keep the e-mail they submitted. For signed-in callers the
                // stored account e-mail replaces it, and a missing account leaves it null.
                if (_account.IsAuthenticated)
                {
                    var account = await _accounts.Get(_account.Id, token);
                    form.Email = account?.Email;
                }

                // The job captures the form after the e-mail is set, so it sends the filled-in
                // value. It uses the token handed to the job delegate, not the request token.
                var status = await _jobQueue.Enqueue<BusinessSdkClient>((businessSdk, cancellationToken) => () => businessSdk.FeedBack(form, cancellationToken), null);
                // A failed enqueue returns the status error as the response instead of a 201.
                return status.Succeeded ? Created() : (IActionResult)status.Error;
            });
        }
    }
}
