/*
 * Exposes an API controller for submissions on the generic ApiController base. Adding a submission
 * passes the create form to the base class's AddAsync together with a callback that checks the
 * entry's references.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.ViewModels.Admissions.Submissions;
using galneTra.Academics.ViewModels.Admissions.Submissions.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Admissions;

public class SubmissionController : ApiController<Submission, SubmissionModel, SubmissionController>
{
    private readonly AdmissionsService _admissions;

    public SubmissionController(
        AdmissionsService admissions,
        Factory factory) : base(factory)
    {
        _admissions = admissions;
    }

    public Task<IActionResult> Add(SubmissionCreateForm form, CancellationToken token)
    {
        return AddAsync(
            form,
            async entry =>
            {
                // The rule reference is checked before the admission reference, each awaited in
                // turn.
                await _repository.Of<EntranceRule>().EnsureExistAsync(entry.RuleId, token);
                await _repository.Of<Admission>().EnsureExistAsync(entry.AdmissionId, token);

                // Ok is returned only after both existence checks have completed.
                return Ok;
            });
    }
}
