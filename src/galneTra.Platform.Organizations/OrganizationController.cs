/*
 * Runs the organization API: creating an organization with its parent, membership group, first
 * staff member and rights, and editing, deleting, finding and filling it with generated data. Add
 * hands three local callbacks to the base AddAsync. The first checks and completes the entry and
 * makes its membership group. The second runs once the entry has an id: it adds the creator as
 * staff, gives that account administrator rights, and adds rule settings and the account book. The
 * third deletes what was made when the add fails. Setting and DocumentHeader first create any
 * missing setting or header row and save it, so the patch has an id to target.
 */
using galneTra.Academics.Models.Shared;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models.Geo;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Culture;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Organizations;
using galneTra.Platform.ViewModels.Organizations.Settings.Forms;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses.Forms;
using galneTra.Platform.ViewModels.Shared.CulturePreferences.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace galneTra.Platform.Organizations;

public partial class OrganizationController : ApiController<Organization, OrganizationModel, OrganizationController>
{
    // Seed and ResetData use the data generator (IDbFaker: Create, DeleteData); it is taken when they run.
    private IDbFaker _faker => _factory.New<IDbFaker>();
    /// <summary>
    /// Used only after an add, to move the chosen logo file to the new organization.
    /// </summary>
    private readonly IFilesService _files;

    public OrganizationController(Standard.Constructs.Types.Factory factory) : base(factory)
    {
        _files = factory.New<IFilesService>();
    }

    /// <summary>
    /// The callbacks share form and token. Async may clear form.LogoId, and AddedAsync reads ids
    /// that are only set once the entry has been stored.
    /// </summary>
    public Task<IActionResult> Add(OrganizationCreateForm form, CancellationToken token)
    {
        return AddAsync(form
            , Async
            , AddedAsync
            , FailedAsync);

        async Task<IActionResult> Async(Organization entry)
        {
            if (entry.Name.IsEmpty())
                return Result(string.Format(Lang.Add__0__cannot_be_empty_, nameof(Organization.Name)));

            // With no parent given, a new organization is placed under the oldest one by
            // CreatedOn. Only the very first organization stays without a parent, and that is the
            // root which Delete refuses to remove.
            if (entry.ParentId.IsEmpty() && await _repository.AnyAsync(token))
            {
                entry.ParentId = await _repository.Of<Organization>(true)
                    .OrderBy(e => e.CreatedOn)
                    .Select(e => e.Id)
                    .FirstAsync(token);
            }

            if (entry.ParentId.NotEmpty())
            {
                // The caller must be allowed to write the parent, whether the parent was given or
                // chosen above.
                var parent = await _repository.FirstAsync(entry.ParentId, token);

                await EnsureCanWrite(parent);
            }

            // A logo the caller cannot read is dropped from both the form and the entry, and the
            // add goes on without it instead of failing.
            if (form.LogoId.NotEmpty())
            {
                var file = await _repository.Of<FileEntry>(true).FirstAsync(form.LogoId, token);
                var canRead = await CanRead(file);

                if (!canRead)
                {
                    form.LogoId = default;
                    entry.LogoId = default;
                }
            }

            entry.Setting ??= new OrganizationSetting();

            // The culture follows the address country when there is one, otherwise the country of
            // the current UI culture.
            entry.Setting.Culture ??= new(entry.Address?.Country ?? CultureInfo.CurrentUICulture.GetCountry());

            entry.Setting.DocumentHeader ??= new DocumentHeader();

            // Empty ids are set back to default so they point at no address, logo or header.
            if (entry.AddressId.IsEmpty()) entry.AddressId = default;
            if (entry.LogoId.IsEmpty()) entry.LogoId = default;

            if (entry.Setting.DocumentHeaderId.IsEmpty()) entry.Setting.DocumentHeaderId = default;

            // Each organization gets its own Read membership group. It is linked as a subgroup of
            // the parent's group under NoThrow, so a failed link does not stop the add.
            var membership = await _memberships.Create(new MembershipCreateForm
            {
                Entity = nameof(Organization),
                Action = EntityAction.Read
            }, token);

            if (entry.ParentId.HasValue)
            {
                var parentMembershipId = await _repository.Of<Organization>(true)
                     .Where(e => e.Id == entry.ParentId)
                     .Select(e => e.MembershipId)
                     .FirstAsync(token);

                await _memberships.AddSubGroup(parentMembershipId, membership.Id, token).NoThrow();
            }

            entry.MembershipId = membership.Id;

            // Only MembershipId is kept, and the navigation is cleared because the group was
            // already created by the membership service.
            entry.Membership = null;

            return Ok;
        }

        async Task<IActionResult> AddedAsync(Organization entry)
        {
            // The creating account becomes staff with an administrator job position named after
            // the organization. The staff row is saved first because its id is then written to the
            // organization's PrincipalId.
            var staff = new Staff
            {
                AccountId = _account.Id,
                OrganizationId = entry.Id,
                JobPosition = new JobPosition
                {
                    Name = string.Format(Lang.Administrator_of__0_, entry.Name),
                    EmployerName = entry.Name,
                    Address = new Address()
                }
            };
            var result = await _repository.Of<Staff>(true).AddAsync(staff, token);

            if (result.IsFailure())
                return result;

            result = await _repository.Update(entry)
                .Set(e => e.PrincipalId, staff.Id)
                .SaveAsync(token);

            if (result.IsFailure())
                return result;

            // Moving the logo runs under NoThrow, so a failed move leaves the organization in
            // place.
            if (entry.LogoId.HasValue)
                await _files.Move(entry.LogoId, entry, token).NoThrow();

            // The creator's account is made administrator of the new organization, and a failure
            // here ends the add with that result.
            var executed = await _authz.Administrator(staff.AccountId, entry.Id, token);

            if (executed.IsFailure())
                return executed;

            // Each rule that can be switched off gets its setting row for the new organization, switched off as
            // it was without a row: such a rule only runs where its row exists and is not disabled (DbRule.IsEnabled).
            result = await _repository.Of<Models.Shared.Rules.RuleSetting>(true).AddAsync(_rules.Entities()
                .SelectMany(kind => _rules.Rules(kind).Where(e => e.CanBeDisabled)
                    .Select(e => new Models.Shared.Rules.RuleSetting { OrganizationId = entry.Id, EntityKind = kind, Number = e.Number, DisabledOn = DateTimeOffset.UtcNow }))
                .ToList(), token);

            if (result.IsFailure())
                return result;

            // The organization's account book, as the school path makes it: the books of its schools and later organizations hang under it.
            await _factory.New<galneTra.Platform.Models.Finance.Definitions.IAccountBookService>().GetOrganizationBook(entry.Id, token);

            // The reply has the same shape as a Get for the new id.
            return await Get(entry.Id, token);
        }

        async Task<IActionResult> FailedAsync((IActionResult Result, Organization Entry) errorResult)
        {
            // Each undo step runs under NoThrow, so one failing step does not skip the rest, and
            // the add's original failure is returned.
            var (result, entry) = errorResult;

            await _repository.DeleteAsync(entry.Id, token).NoThrow();

            await _repository.Of<Staff>(true)
                .DeleteAsync(entry.PrincipalId, token).NoThrow();

            await _authz.Reset(entry.Id, token).NoThrow();

            return result;
        }
    }

    public async Task<IActionResult> Get(Id id, CancellationToken token) => OkAt(await GetAsync<OrganizationModel>(id));

    public Task<IActionResult> Update(Id id
        , [FromBody] JsonPatchDocument<OrganizationUpdateForm> patchDocument
        , CancellationToken token)
    {
        return UpdateAsync(id, patchDocument, Async);

        async Task<IActionResult> Async(Organization entry, OrganizationUpdateForm form)
        {
            // Only a logo that changed and is not empty must exist as a file entry. Clearing or
            // keeping the logo skips the check.
            if (form.LogoId != entry.LogoId
                && form.LogoId.NotEmpty())
                await _repository.Of<FileEntry>(true).EnsureExistAsync(form.LogoId, token);

            // As in Add: an organization without an address gets an empty address id from the
            // form's empty address; it is set back to default so it points at no address.
            if (entry.AddressId.IsEmpty()) entry.AddressId = default;

            return Ok;
        }
    }

    [HttpPatch]
    public async Task<IActionResult> Setting(Id id, [FromBody] JsonPatchDocument<OrganizationSettingUpdateForm> patchDocument, CancellationToken token)
    {
        // Tracking is needed so that the setting attached below is saved by the plain SaveAsync.
        var entry = await _repository.Of<Organization>(true).WithTracking()
            .FirstAsync(id, token);

        await EnsureCanWrite(entry);

        var setting = entry.Setting;

        // An organization without a setting gets one in the current UI culture, saved first so the
        // patch has a setting id to target.
        if (setting is null)
        {
            setting = new OrganizationSetting
            {
                Culture = new(CultureInfo.CurrentUICulture)
            };

            entry.Setting = setting;

            await _repository.SaveAsync(token);
        }

        // The patch goes to the setting row itself, not to the organization.
        return await _repository.Of<OrganizationSetting>(true)
            .UpdateAsync<OrganizationSettingUpdateForm, OrganizationSettingModel>(setting.Id, patchDocument, token);
    }

    [HttpPatch]
    public async Task<IActionResult> DocumentHeader(Id id, [FromBody] JsonPatchDocument<DocumentHeaderUpdateForm> patchDocument, CancellationToken token)
    {
        var entry = await _repository.Of<Organization>(true)
            .WithTracking()
            .FirstAsync(id, token);

        await EnsureCanWrite(entry);

        // The setting is ensured first, because the header hangs off it.
        var setting = entry.Setting;

        if (setting is null)
        {
            setting = new OrganizationSetting
            {
                Culture = new(CultureInfo.CurrentUICulture)
            };

            entry.Setting = setting;

            await _repository.SaveAsync(token);
        }

        // A missing header is created and saved the same way, so setting.DocumentHeader.Id exists
        // for the patch.
        if (!setting.DocumentHeaderId.HasValue)
        {
            setting.DocumentHeader = new();

            await _repository.SaveAsync(token);
        }

        return await _repository.Of<DocumentHeader>(true).UpdateAsync<DocumentHeaderUpdateForm, DocumentHeaderModel>(setting.DocumentHeader.Id, patchDocument, token);
    }

    public Task<IActionResult> Delete(Id id)
    {
        return DeleteAsync(id, async entry =>
        {
            // An organization without a parent is the root, and it cannot be deleted.
            if (!entry.ParentId.HasValue)
                return Error(Lang.Can_not_delete_the_root_platform_organization_);

            return await OkAsync();
        });
    }

    public async Task<IActionResult> ByName([FromQuery] string name, CancellationToken token)
    {
        // The name must match exactly, and the first match is taken. Address, setting and culture
        // are loaded for mapping.
        var entry = await _repository.Of<Organization>(true)
            .Where(e => e.Name == name)
            .Include(e => e.Address)
            .Include(e => e.Setting)
            .ThenInclude(e => e.Culture)
            .Include(e => e.Setting)
            .FirstOrDefaultAsync(token);

        // NotFound is returned before any read check is made.
        if (entry is null)
            return NotFound;

        await EnsureCanRead(entry);

        return OkAt(Map<OrganizationModel>(entry));
    }

    public async Task<bool> Any(CancellationToken token)
    {
        long accountId = _account.Id;

        // True when at least one organization lists the caller's account among its staff.
        return await _repository.AnyAsync(e => e.Staffs.Any(v => v.AccountId == accountId), token);
    }

    [HttpPut("[action]/{organizationName}")]
    public async Task<IActionResult> Initialize(string organizationName
        , CancellationToken token)
    {
        // The country comes from the current UI culture before the name is checked.
        var country = CultureInfo.CurrentUICulture.Get().Item2;

        ArgumentNullException.ThrowIfNull(organizationName);

        // The address is filled with localized placeholder values, and the culture preference is
        // taken from the current UI culture.
        var form = new OrganizationCreateForm
        {
            Name = organizationName,
            Address = new AddressCreateForm
            {
                Country = country,
                Phone = Lang.Random_Address_Phone,
                Street = Lang.Random_Address,
                City = Lang.Paris,
                State = Lang.Paris,
                Email = Lang.Random_Address_Email
            },
            Setting = new OrganizationSettingCreateForm
            {
                Culture = new CulturePreferenceCreateForm(CultureInfo.CurrentUICulture)
            }
        };
        // Runs the full Add, with its parent, membership, staff and rights steps, for the current
        // account.
        var result = await Add(form, token);

        if (result.IsFailure())
            return result;

        // On success the reply is the caller's account info, not the organization, so the client
        // sees its updated memberships.
        if (result.IsOk())
        {
            var info = await _accounts.AccountInfo(token);
            
            return OkAt(info);
        }

        // A result that is neither a failure nor Ok removes the record with the form's id and
        // passes the result on.
        await _repository.DeleteAsync(form.Id, token);

        return result;
    }

    [HttpPut("[action]/{organizationId}")]
    public async Task<IActionResult> Seed(Id organizationId, CancellationToken token)
    {
        var entry = await _repository.Of<Organization>(true)
            .FirstAsync(organizationId, token);

        // Only a caller who may write the organization can regenerate its data.
        await EnsureCanWrite(entry);

        // Existing data is deleted first, keeping the organization row, so that Create starts from
        // an empty organization.
        await _faker.DeleteData(organizationId, token, keepOrganization: true);

        return await _faker.Create(organizationId, token);
    }

    [HttpDelete("[action]/{organizationId}")]
    public async Task<IActionResult> ResetData(Id organizationId, CancellationToken token)
    {
        var entry = await _repository.Of<Organization>(true)
            .FirstAsync(organizationId, token);

        // This is the same write check as Seed, and it deletes the data without creating anything
        // new.
        await EnsureCanWrite(entry);

        return await _faker.DeleteData(organizationId, token, keepOrganization: true);
    }
}
