/*
 * Manages an organization's email service providers over the API. Add fills in SendGrid's server
 * and port, falls back to the login for the name and stores the provider disabled. Get, Delete and
 * AllProviders blank the password on the entries they load. AllProviders finds a school's
 * organization and checks read access before listing. SetDefault clears IsEnabled across the
 * provider's organization, enables the chosen one and saves.
 */
using System;
using System.Linq;
using galneTra.Communication.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.ViewModels.Communication.ServiceProviders;
using galneTra.Platform.ViewModels.Communication.Shared;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Communication.Chats;

public class ProviderController(Factory factory) :
    ApiController<EmailServiceProvider,
        ServiceProviderModel,
        ProviderController>(factory)
{
    public async Task<IActionResult> Add(EmailServiceProvider entry, CancellationToken token)
    {
        // Only SendGrid and Custom are accepted. SendGrid gets a fixed SMTP host on port 587,
        // Custom keeps the server and port it came with, and any other value throws.
        switch (entry.Provider)
        {
            case KnownEmailProvider.SendGrid:
                entry.Server = "smtp.SendGrid.com";
                entry.Port = 587;
                break;
            case KnownEmailProvider.Custom:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // An empty name takes the login.
        if (entry.Name.IsEmpty())
        {
            entry.Name = entry.Login;
        }

        // New providers start disabled, and SetDefault is the method here that enables one.
        entry.IsEnabled = false;
        return await AddAsync(entry);
    }

    public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<EmailServiceProviderUpdateFrom> patchDocument, CancellationToken token)
    {
        return await UpdateAsync(id, patchDocument);
    }

    public async Task<IActionResult> Delete(Id id, CancellationToken token)
    {
        var entry = await _repository.FirstOrDefaultAsync(id, token);
        // A missing provider counts as success, so deleting the same id twice returns Ok both
        // times.
        if (entry is null)
        {
            return Ok;
        }

        entry.Password = string.Empty;

        return await DeleteAsync(id);
    }

    public async Task<EmailServiceProvider?> Get(Id id, CancellationToken token)
    {
        var entry = await _repository.FirstOrDefaultAsync(id, token);
        if (entry is null)
        {
            return null;
        }

        entry.Password = string.Empty;
        return entry;
    }

    /// <summary>The providers of the school's organization, their passwords kept back as in Get.</summary>
    public async IAsyncEnumerable<EmailServiceProvider> AllProviders(Id schoolId,
        [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
    {
        // The school id is mapped to its organization id. A missing school gives null, which goes
        // to the read check and the filter below.
        var organizationId = await _repository.Of<galneTra.Academics.Models.Schools.School>().Where(e => e.Id == (long)schoolId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token);
        // A failed read check ends the sequence empty instead of throwing.
        if (galneTra.Platform.Standard.Http.HttpExtensions.IsFailure(await EnsureCanRead(organizationId))) yield break;
        await foreach (var entry in _repository.Where(p => p.OrganizationId == organizationId).AsAsyncEnumerable().WithCancellation(token))
        {
            entry.Password = string.Empty;
            yield return entry;
        }
    }

    public async Task<IActionResult> SetDefault(Id providerId, CancellationToken token)
    {
        // Tracking is on for the chosen entry, so its IsEnabled change is picked up by SaveAsync.
        var entry = await _repository.WithTracking().FirstOrDefaultAsync(providerId, token);
        if (entry is null)
        {
            return OkAt(Lang.Provider_not_found);
        }
        // Every provider of the entry's organization, the chosen one included, has IsEnabled
        // cleared before the chosen entry is enabled below.
        await _repository
            .Where(p => p.OrganizationId == entry.OrganizationId)
            .ForEachAsync(p =>
            {
                p.IsEnabled = false;
            }, token);

        entry.IsEnabled = true;

        await _repository.SaveAsync(token);

        return Ok;
    }
}
