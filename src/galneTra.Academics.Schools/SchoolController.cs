/*
 * Serves the school API on top of the generic ApiController base, which handles saving, patching,
 * deleting and mapping. Add fills in organization defaults, creates the organization through
 * OrganizationController, links the school to it by id and saves the school. On failure it deletes
 * both records. Read actions check permission with EnsureCanRead or filter rows by whether the
 * caller is principal, staff or student. Initialize and ResetData queue background IDbFaker work
 * with a 30-minute timeout and return before it runs.
 */
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.ViewModels.Schools.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Platform.Organizations;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Primitives;
using System.Globalization;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace galneTra.Academics.Schools;

public class SchoolController(OrganizationController organizations,
  IAccountBookService accountBooks,
  ITaskQueue tasks,
  IJobQueue jobs,
  Factory factory) : ApiController<School, SchoolModel, SchoolController>(factory)
{
  private readonly IAccountBookService _accountBooks = accountBooks;
  private readonly OrganizationController _organizations = organizations;
  private readonly ITaskQueue _taskQueue = tasks;
  private readonly IJobQueue _jobs = jobs;

  public async Task<IActionResult> Add(SchoolCreateForm form, CancellationToken token)
  {
    // AddAsync gets three callbacks. The first prepares the entry, the second uses entry.Id so it
    // runs once the school has an id, and the third receives the failure result paired with the
    // entry.
    return await AddAsync(form,
      async entry =>
      {
        // If Organization.Setting is null, instantiate it
        form.Organization.Setting ??= new();

        // Don't let Related.Setting.Culture be null
        form.Organization.Setting.Culture ??= new(form.Organization.Address?.Country ?? CultureInfo.CurrentUICulture.GetCountry());

        // Create a Document Header for this school?
        if (form.Organization.Setting.DocumentHeader == null)
        {
          // Culture was filled just above, so the address and UI-culture fallbacks only apply when
          // that culture has no Country.
          var culture = form.Organization.Setting.Culture?.Country ?? form.Organization.Address?.Country ?? CultureInfo.CurrentUICulture.GetCountry();
          // The header is built only when the country carries a CultureAttribute and the UI
          // language resolves; otherwise DocumentHeader stays null. French picks the French long
          // name, and any other language picks the English one.
          if (culture.GetAttribute<CultureAttribute>() is { } attribute && CultureInfo.CurrentUICulture.Language() is { } preferred)
          {
            // Let's intelligently instantiate the Document Header here...
            form.Organization.Setting.DocumentHeader = new()
            {
              LeftLine1 = preferred == SupportedLanguage.French ? attribute.FrenchLongName : attribute.EnglishLongName,
              LeftLine2 = R.Ministry_of_Education,
              LeftLine3 = R.Regional_Education_Directorate,
              LeftLine4 = string.Format(R.Academy_of__0_, attribute.CapitalName)
            };
          }
        }

        // The organization is created before the school is saved. Clearing entry.Organization
        // leaves the school pointing at it only through the returned id, cast to long.
        var result = await _organizations.Add(form.Organization, token).Throw();
        entry.Organization = null;
        entry.OrganizationId = (long)result.As<Id>();

        return Ok;
      },
      async entry =>
      {
        // The returned book is discarded; the call is made only after the school and organization
        // both exist.
        await _accountBooks.GetOrganizationBook(entry.OrganizationId, token);
        return OkAt(await Get(entry.Id));
      },
      async errorResult =>
      {
        // The entry is null when the form could not be mapped: nothing was written then.
        await _repository.DeleteAsync(errorResult.Item2?.Id, token).NoThrow();
        // Both deletes use NoThrow, so a failed cleanup does not replace the original error result
        // returned below. A null entry passes null ids.
        await _repository.Of<Platform.Models.Organizations.Organization>(true).DeleteAsync(errorResult.Item2?.OrganizationId, token).NoThrow();
        return errorResult.Item1;
      });
  }

  public async Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<SchoolUpdateForm> patchDocument, CancellationToken token)
  {
    return await UpdateAsync((long)id, patchDocument,
      async (entry, form) =>
      {
        // No extra work is done per update; the patch itself is handled by UpdateAsync.
        return Ok;
      });
  }

  public async Task<IActionResult> Delete(Id id)
  {
    return await DeleteAsync((long?)id);
  }

  public Task<SchoolModel> Get(Id id)
  {
    // Loads the organization with its setting, culture, address, principal and document header.
    // Several Include chains repeat the same path, so removing a duplicate does not change what is
    // loaded.
    return GetAsync<SchoolModel>(id, e => e.Include(v => v.Organization)
      .ThenInclude(v => v.Setting)
      .ThenInclude(v => v.Culture)
      .Include(v => v.Organization)
      .ThenInclude(v => v.Address)
      .Include(v => v.Organization)
      .ThenInclude(v => v.Setting)
      .Include(v => v.Organization)
      .ThenInclude(v => v.Principal)
      .Include(v => v.Organization)
      .ThenInclude(v => v.Setting)
      .ThenInclude(v => v.Culture)
      .Include(v => v.Organization)
      .ThenInclude(v => v.Setting)
      .ThenInclude(v => v.DocumentHeader));
  }

  public async Task<IActionResult> ByName([FromQuery] string name, CancellationToken token)
  {
    // Matches the name exactly and takes the first row if several schools share it. An unknown
    // name returns NotFound before any permission check.
    var entry = await _repository.Of<School>(true).Where(e => e.Organization.Name == name)
      .FirstOrDefaultAsync(token);
    if (entry == null) return NotFound;
    await EnsureCanRead(entry.OrganizationId, entry.Id);
    return OkAt(Map<SchoolModel>(entry));
  }

  public async Task<IActionResult> ByOrganization(Id organizationId, CancellationToken token)
  {
    // Projects only the two ids, so the permission check runs before the full model is loaded
    // through Get.
    var entry = await _repository.Of<School>(true).Where(e => e.OrganizationId == (long)organizationId)
      .Select(e => new { e.Id, e.OrganizationId })
      .FirstOrDefaultAsync(token);
    if (entry == null) return NotFound;
    await EnsureCanRead(entry.OrganizationId, entry.Id);
    return OkAt(await Get(entry.Id));
  }

  public async IAsyncEnumerable<SchoolModel> Query([FromQuery] PagingFilter filter,
    [EnumeratorCancellation] CancellationToken token)
  {
    // Read permission is computed once. When it is true, the predicate lets every school through;
    // otherwise only schools where the account is staff, student or principal pass.
    var canRead = await _authz.CanRead<School>(token);
    var accountId = _account.Id;

    foreach (var m in Query(filter, e => canRead || e.Organization.Staffs.Any(v => v.AccountId == accountId) || e.Students.Any(v => v.AccountId == accountId) || e.Organization.Principal.AccountId == accountId,
      e => e.Include(v => v.Organization)
      .ThenInclude(v => v.Principal)))
      yield return Map<SchoolModel>(m);
  }

  public async Task<bool> Any(CancellationToken token)
  {
    var accountId = _account.Id;

    // Unlike Query, students are not counted here; only the principal or staff make this true.
    return await _repository.AnyAsync(e => e.Organization.Principal.AccountId == accountId ||
      // Ensure that the current user is part of that School Organization
      e.Organization.Staffs.Any(v => v.AccountId == accountId), token);
  }

  [HttpPut("[action]/{schoolName}")]
  public async Task<IActionResult> Initialize(string schoolName, CancellationToken token)
  {
    // Item2 of the culture lookup is used as the address country.
    var country = CultureInfo.CurrentUICulture.Get().Item2;
    var form = new SchoolCreateForm
    {
      Academy = R.Academy_of_London,
      Organization = new OrganizationCreateForm
      {
        Name = schoolName ?? R.Galileo_High_school,
        Motto = R.Do_the_impossible,
        Address = new()
        {
          Country = country,
          Fax = R.SchoolsService__32_850_888_222,
          Phone = R.SchoolsService__32_850_888_222,
          Street = Lang.Random_Address,
          City = Lang.Paris,
          State = Lang.Paris,
          Email = R.SchoolsService_Galileo_Galileo_edu
        },
        Setting = new()
        {
          Culture = new(CultureInfo.CurrentUICulture),
        }
      }
    };

    // Let's initialize the School
    var result = await Add(form, token);
    // A failed Add is returned unchanged, and no fake data is queued.
    if (result.IsFailure()) return result;

    // Let's initialize some data for testing purposes
    var related = await _repository.Where(e => e.Organization.Principal.AccountId == _account.Id &&
      e.Organization.Name.ToLower() == form.Organization.Name.ToLower())
      .Select(e => new { e.Id, e.OrganizationId }).FirstOrDefaultAsync(token);

    // The school is found again by current principal and a case-insensitive name. The fake-data
    // job is queued for its organization id and may run after this response is sent.
    _taskQueue.Enqueue<IDbFaker>(async (dbFaker, cancellationToken) =>
      await dbFaker.Create(related.OrganizationId, cancellationToken), options =>
      {
        options.WithTimeout(TimeSpan.FromMinutes(30));
      });

    // The caller receives their own account info, not the new school.
    var me = await _accounts.AccountInfo(token);
    return OkAt(me);
  }

  [HttpDelete("[action]/{schoolId}")]
  public async Task<IActionResult> ResetData(Id schoolId, CancellationToken token)
  {
    var school = await _repository.Where(e => e.Id == (long)schoolId)
      .Select(e => new { e.Id, e.OrganizationId }).FirstOrDefaultAsync(token);
    // Nothing is queued for an unknown school id.
    if (school == null) return NotFound;

    // Deletion is keyed by the school id, whereas Initialize seeds by organization id. The Ok
    // below does not wait for the job.
    _taskQueue.Enqueue<IDbFaker>((dbFaker, cancellationToken) =>
      dbFaker.DeleteData(school.Id, cancellationToken), options =>
      {
        options.WithTimeout(TimeSpan.FromMinutes(30));
      });

    return Ok;
  }
}
