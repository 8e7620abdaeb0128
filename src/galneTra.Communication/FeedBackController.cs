/*
 * Takes feedback forms, anonymous callers included, and passes them to AddAsync with a callback
 * that enqueues a job sending the form through the business SDK client. The reply is Created when
 * the job succeeded, otherwise the job's error.
 */
using galneTra.Portal.Sdk;
using galneTra.Platform.API;
using galneTra.Platform.Models.Communication.Socials;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.ViewModels.Communication.FeedBacks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Communication;

public class FeedBackController : ApiController<FeedBack, FeedBackModel, FeedBackCreateForm, FeedBackUpdateForm, FeedBackController>
{
    private readonly IJobQueue _jobQueue;

    public FeedBackController(IJobQueue jobQueue, Factory factory)
        : base(factory)
    {
        _jobQueue = jobQueue;
    }

    [AllowAnonymous]
    public Task<IActionResult> Add(FeedBackCreateForm form, CancellationToken token)
    {
        return AddAsync(form,
            async e =>
            {
                if (_account.IsAuthenticated)
                {
                    // ??= keeps an email the caller supplied; only a null one is replaced, and it
                    // stays null if the account lookup returns nothing.
                    form.Email ??= (await _accounts.Get(_account.Id, token))?.Email;
                }

                var job = await _jobQueue.Enqueue<BusinessSdkClient>((businessSdk, cancellationToken) => () => businessSdk.FeedBack(form, cancellationToken));

                return job.Succeeded ? Created : job.Error;
            });
    }
}
