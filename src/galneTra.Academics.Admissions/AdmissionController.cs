/*
 * Serves admission endpoints over a generic API controller base. Creation, the admit action, the
 * numbering queries and lookup by number each pass their work to base helpers, and the admit
 * action first checks through the base repository that the record exists.
 */
using System.Threading;
using System.Threading.Tasks;
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.ViewModels.Admissions;
using galneTra.Academics.ViewModels.Admissions.Forms;
using galneTra.Academics.ViewModels.Resources;
using Messages = galneTra.Academics.ViewModels.Resources.R;
using galneTra.Platform.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Academics.Admissions;

public class AdmissionController : ApiController<Admission, AdmissionModel, AdmissionController>
{
    private readonly AdmissionsService _admissions;

    public AdmissionController(AdmissionsService admissions, Factory factory) : base(factory)
    {
        _admissions = admissions;
    }

    public Task<IActionResult> Add(AdmissionCreateForm form, CancellationToken token)
    {
        // The callback handed to the base add ignores the saved entry.
        return AddAsync(form, async entry => Ok, null, null);
    }

    [HttpPost]
    public async Task<IActionResult> Admit(Id id, CancellationToken token)
    {
        // The identifier is cast to the long key that the repository lookup takes.
        var admission = await _repository.FirstOrDefaultAsync((long)id, token);
        // A missing admission ends the request with an error result, so no update runs.
        if (admission == null)
        {
            return this.Error(Messages.Admission_not_found, null);
        }

        // The update uses the same long key as the lookup above. It carries no patch (an empty one is
        // refused): it runs the write check and the admission rules, saves and tells of the edit.
        return await UpdateAsync((long)id);
    }

    public Task<IActionResult> NextNumber(CancellationToken token)
    {
        return NextNumberAsync();
    }

    public Task<IActionResult> NumberExist(string number, CancellationToken token)
    {
        return NumberExistAsync(number);
    }

    public async Task<IActionResult> ByNumber(string number, CancellationToken token)
    {
        var entry = await ByNumberAsync(number);
        // The entry found by number is mapped to the admission model before it is returned.
        return OkAt(Map<AdmissionModel>(entry));
    }
}
