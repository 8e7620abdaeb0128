using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.ViewModels.Organizations;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Platform.Organizations;

/// <summary>
/// Helpers of <see cref="LegalProfileController"/>: a legal profile is reached through the organization that links it.
/// </summary>
public partial class LegalProfileController
{
    /// <summary>The new profile is linked to <see cref="LegalProfileCreateForm.OrganizationId"/>, so the caller must be able to write that organization.</summary>
    private Task<IActionResult> ValidateAddAsync(LegalProfileCreateForm form, LegalProfile entry, CancellationToken token) =>
        EnsureCanWrite(form.OrganizationId);

    /// <summary>The id of the legal profile linked to the organization (0 when it has none).</summary>
    private async Task<long> OrganizationLegalProfileId(Standard.Models.Identifier.Id organizationId, CancellationToken token) =>
        await _repository.Of<Organization>(true).Where(o => o.Id == (long)organizationId)
            .Select(o => o.LegalProfileId).FirstOrDefaultAsync(token) ?? 0;

    /// <summary>The legal profile of the organization the item names, else the item's own id.</summary>
    private async Task<Standard.Models.Identifier.Id> ResolveLegalProfileIdAsync(LegalProfileModel item, CancellationToken token) =>
        item.OrganizationId.IsEmpty ? item.Id : await OrganizationLegalProfileId(item.OrganizationId, token);
}
