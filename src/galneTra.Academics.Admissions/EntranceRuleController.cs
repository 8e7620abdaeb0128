/*
 * Exposes an API controller for entrance rules on the generic ApiController base, which receives a
 * factory at construction; adding a rule hands the submitted create form to the base class's
 * AddAsync.
 */
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.ViewModels.Admissions.EntranceRules;
using galneTra.Academics.ViewModels.Admissions.EntranceRules.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Admissions;

public class EntranceRuleController : ApiController<EntranceRule, EntranceRuleModel, EntranceRuleController>
{
    private readonly AdmissionsService _admissions;

    public EntranceRuleController(
        AdmissionsService admissions,
        Factory factory) : base(factory)
    {
        _admissions = admissions;
    }

    /// <summary>
    /// Creation is delegated wholly to AddAsync, with no extra check before it.
    /// </summary>
    public Task<IActionResult> Add(EntranceRuleCreateForm form, CancellationToken token)
    {
        return AddAsync(form);
    }
}
