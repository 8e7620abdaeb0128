/*
 * Creates, reads, counts and lists staff records on top of the generic ApiController. Creating a
 * staff member reuses a matching security account or creates one, then links the staff record to
 * it by key. After a successful save it grants team permissions, moves the face image, queues a
 * password-reset email and grants manage rights. The callback and the failure handler passed to
 * AddAsync share _createdAccountId, so a failed create can remove the account it made. Reads build
 * the account, address and biometric data, and listing endpoints stream results filtered by
 * organization.
 */
using System.Runtime.CompilerServices;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Identifier;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
namespace galneTra.Platform.Organizations
{
    public class StaffController : API.ApiController<Models.Hr.Staff, ViewModels.Hr.Staffs.StaffModel, ViewModels.Hr.Staffs.StaffCreateForm, ViewModels.Hr.Staffs.StaffUpdateForm, StaffController>
    {
        private readonly Communication.Standard.Defs.IEmailService _emails;
        private readonly Platform.Definition.IFilesService _files;
        /// <summary>
        /// Set only when the create callback adds a new account. CleanupAfterFailed compares it
        /// with the failed entry's AccountId, so an account found by lookup is never deleted.
        /// </summary>
        private long? _createdAccountId;

        public StaffController(Communication.Standard.Defs.IEmailService emails, Definition.IFilesService files, Standard.Constructs.Types.Factory factory) : base(factory)
        {
            _emails = emails;
            _files = files;
        }

        public Task<IActionResult> Add(ViewModels.Hr.Staffs.StaffCreateForm form, CancellationToken token)
            => AddAsync<ViewModels.Hr.Staffs.StaffCreateForm>(
                  form: form,
                  callback: async entry =>
                  {
                      await EnsureCanWrite(entry.OrganizationId);

                      // Looks up an existing account first. It uses the nested account's id,
                      // falling back to form.AccountId, and then its email, falling back to user
                      // name, plus first and last name and date of birth. Only when nothing is
                      // found is a new account mapped from form.Account.
                      var model = await _accounts.GetBy(form.Account?.Id ?? form.AccountId, form.Account?.Email ?? form.Account?.UserName, form.Account?.FirstName, form.Account?.LastName, form.Account?.DateOfBirth, token);

                      if (model == null)
                      {
                          model = Map<Models.Security.Identity.Account>(form.Account);

                          var add = await _accounts.AddAsync(model, token);

                          // When the account cannot be added, the create stops with an error
                          // carrying the add result's detail. The cast treats a non-ok result as
                          // an Error.
                          if (!add.IsOk()) return Result(string.Format(Lang.Failed_to_create_account_for__0_, model.FullName), ((Standard.Models.Error)add).Detail);

                          // Remembered so the failure handler can delete this new account and no
                          // other.
                          _createdAccountId = model.Id;
                      }

                      // Clearing the navigation and setting only AccountId links the staff row to
                      // the account by key instead of through the mapped account object.
                      entry.Account = null;

                      entry.AccountId = model.Id;

                      return Ok;

                  },
                  onSucceeded: async entry =>
                  {
                      // Teams are granted only when the form lists some and the caller may write
                      // permissions for the new staff entry. Otherwise they are skipped without an
                      // error.
                      if (form.Teams.Any() && await _authz.CanWrite<Models.Security.Authorization.Permission>(entry.OrganizationId, entry.Id, token))
                      {
                          foreach (var teamId in form.Teams)
                          {
                              await _authz.Grant(teamId, entry.AccountId, token);
                          }
                      }

                      // Reads only the face id of the account's biometric record rather than
                      // loading the whole account.
                      var staff = await _repository.Where(e => e.Id == entry.Id).Select((e) => new
                      {
                          Account = new
                          {
                              Biometric = new
                              {
                                  FaceId = e.Account.Biometric.FaceId
                              }
                          }
                      }).FirstOrDefaultAsync(token);

                      if (staff?.Account?.Biometric?.FaceId != null)
                      {
                          // Runs only when a face id exists; the file is moved to belong to the
                          // new staff entry.
                          await _files.Move(staff.Account.Biometric.FaceId, entry, token);
                      }

                      if (entry.Account.Email.NotEmpty() && _emails.IsEnabled)
                      {
                          // Queues a password-reset email for the account, targeted at the staff
                          // entity by kind name and id.
                          await _emails.Enqueue(entry.AccountId, Standard.Models.Shared.Enums.EmailTemplate.PasswordReset, new Standard.Models.Entities.EntityTarget((Standard.Models.Entities.EntityKind)nameof(Models.Hr.Staff), entry.Id), token);
                      }

                      await _authz.Grant(entry, entry.AccountId, Standard.Models.Processing.EntityAction.Manage, token).NoThrow();

                      return Ok;
                  },
                  (result) => CleanupAfterFailed(result, token));

        public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<ViewModels.Hr.Staffs.StaffUpdateForm> patchDocument)
            => UpdateAsync((long)id, patchDocument);

        [Produces(typeof(ViewModels.Hr.Staffs.StaffModel))]
        public async Task<IActionResult> Get(Id id, CancellationToken token)
        {
            // Loads the staff with account address, biometric data, attributes and job position.
            // The null checks below load any part still missing by its own id.
            var model = await GetAsync<ViewModels.Hr.Staffs.StaffModel>((long)id, (query) => query.Include(v => v.Account).ThenInclude(v => v.Address).Include(v => v.Account).ThenInclude(v => v.Biometric).Include(v => v.JobPosition).Include(v => v.Account).ThenInclude(v => v.Attributes));

            if (model == null)
            {
                return NotFoundAt<Models.Hr.Staff>(id);
            }

            if (model.Account == null)
            {
                // A missing account is loaded by AccountId, and the address and biometric checks
                // below then read from it.
                model.Account = await _repository.Of<Models.Security.Identity.Account>(true).FirstOrDefaultAsync<ViewModels.Security.Accounts.AccountModel>(model.AccountId, token);
            }

            if (model.Account.Address == null)
            {
                model.Account.Address = await _repository.Of<Models.Geo.Address>(true).FirstOrDefaultAsync<ViewModels.Shared.Addresses.AddressModel>(model.Account.AddressId, token);
            }

            if (model.Account.Biometric == null)
            {
                model.Account.Biometric = await _repository.Of<Models.Security.Identity.BiometricInfo>(true).FirstOrDefaultAsync<ViewModels.Security.Accounts.Forms.BiometricInfoModel>(model.Account.BiometricId, token);
            }

            try
            {
                // Any failure in the activity check is swallowed, so IsActive keeps its mapped
                // value.
                model.IsActive = await _accounts.Active((long?)id, token).IsOk();
            }
            catch { }

            return OkAt(model);
        }

        [Microsoft.AspNetCore.Mvc.Produces(typeof(ViewModels.Hr.Staffs.StaffModel))]
        [HttpGet("{organizationId}/{accountId}")]
        public async Task<ViewModels.Hr.Staffs.StaffModel> Get([FromRoute] Id organizationId, [FromRoute] Id accountId, CancellationToken token)
        {
            // When several staff rows match the organization and account, the newest by CreatedOn
            // is returned. The result is null when none match.
            var model = await _repository.Of<Models.Hr.Staff>()
                .Where(v => v.OrganizationId == organizationId && v.AccountId == accountId)
                .Include(v => v.Organization)
                .Include(v => v.Account).ThenInclude(v => v.Address)
                .Include(v => v.Account).ThenInclude(v => v.Biometric)
                .Include(v => v.Account).ThenInclude(v => v.Attributes)
                .OrderByDescending(v => v.CreatedOn)
                .FirstOrDefaultAsync(token);

            return model is null ? null : Map<ViewModels.Hr.Staffs.StaffModel>(model);
        }

        public Task<IActionResult> NextNumber()
            => NextNumberAsync();

        [Produces<Standard.Models.Dashboards.StatisticValue>]
        public async Task<IActionResult> Count([FromQuery] Id? organizationId)
        {
            // Copied to long? so the filter compares plain numbers. A null organization counts
            // staff across all organizations.
            long? id = organizationId;
            return await base.CountAsync(new Standard.Models.SearchFilter<Models.Hr.Staff> { OrganizationId = organizationId, FilterBy = e => id == null || e.OrganizationId == id });
        }

        public async Task<IActionResult> Delete(Id id)
        {
            return await DeleteAsync((long?)id, null, null);
        }

        public Task<Standard.Models.Definition.Shared.IHaveNumber> ByNumber(string number)
            => base.ByNumberAsync(number);

        public Task<IActionResult> Exist(Id id)
            => base.ExistAsync((long)id);

        public async Task<IActionResult> Any(Id? id, [FromServices] Standard.Models.Definition.Shared.IRepository<Models.Security.Identity.Account> repository, CancellationToken cancellation)
        {
            try
            {
                long? itemId = id;

                // Account id 1 is always excluded. With a null id the answer is whether any other
                // account exists; with an id, whether that account exists and is not 1.
                var result = await repository.AnyAsync(e => e.Id != 1 && (itemId == null || e.Id == itemId), cancellation);

                return OkAt(result);
            }
            catch
            {
            }

            // Reached only when the query throws; every failure is answered with 503.
            return Result(Lang.Service_unavailable, Lang.The_service_is_currently_unavailable__Please_try_again_later_, 503);
        }

        public async IAsyncEnumerable<ViewModels.Hr.Staffs.StaffModel> Query([FromQuery] Standard.Models.SearchFilter searchFilter, [EnumeratorCancellation] CancellationToken token)
        {
            long? organizationId = searchFilter.OrganizationId;

            // A null organization lists staff from all organizations, newest first, with account
            // address and biometric data included.
            await foreach (var item in Query<ViewModels.Hr.Staffs.StaffModel>(searchFilter, e => organizationId == null || e.OrganizationId == organizationId, orderBy: (e) => e.Include(v => v.Account).ThenInclude(v => v.Address).Include(v => v.Account).ThenInclude(v => v.Biometric).OrderByDescending(v => v.CreatedOn)).WithCancellation(token))
            {
                yield return item;
            }
        }

        public async IAsyncEnumerable<string> DepartmentsName(Id organizationId, [EnumeratorCancellation] CancellationToken token)
        {
            var filter = new Standard.Models.SearchFilter() { OrganizationId = organizationId };
            long? organization = filter.OrganizationId;

            // Duplicates are removed by Id before Department is projected, so the same department
            // name can still appear more than once.
            await foreach (var item in Query<ViewModels.Hr.Staffs.DepartmentModel>(filter, e => e.OrganizationId == organization, orderBy: (e) => e.OrderByDescending(v => v.JobPosition.Department)).DistinctBy(v => v.Id).Select(v => v.Department).WithCancellation(token))
            {
                yield return item;
            }
        }

        public async IAsyncEnumerable<ViewModels.Hr.Staffs.DepartmentModel> Departments([FromQuery] Standard.Models.SearchFilter searchFilter, [EnumeratorCancellation] CancellationToken token)
        {
            long? organizationId = searchFilter.OrganizationId;

            await foreach (var item in Query<ViewModels.Hr.Staffs.DepartmentModel>(searchFilter, e => organizationId == null || e.OrganizationId == organizationId, orderBy: (e) => e.OrderByDescending(v => v.JobPosition.Department)).DistinctBy(v => v.Id).WithCancellation(token))
            {
                yield return item;
            }
        }

        public async IAsyncEnumerable<string> Qualifications(Id organizationId, [EnumeratorCancellation] CancellationToken token)
        {
            // The set drops repeated qualifications using default case-sensitive comparison.
            // Results are collected fully before any is yielded, and their order is not defined.
            var result = new HashSet<string>();

            var filter = new Standard.Models.SearchFilter() { OrganizationId = organizationId };
            long? organization = filter.OrganizationId;

            // Here the untyped Query yields staff entities, so department holds a staff row; nulls
            // are filtered out first.
            await foreach (var department in Query(pagingFilter: filter, filterBy: e => e.OrganizationId == organization).Where(v => v != null).AsAsyncEnumerable().WithCancellation(token))
            {
                // The qualification is the job position's.
                if (department.JobPosition?.Qualification.NotEmpty() == true)
                {
                    result.Add(department.JobPosition.Qualification);
                }
            }

            foreach (var item in result)
            {
                yield return item;
            }
        }

        private async Task<IActionResult> CleanupAfterFailed((IActionResult result, Models.Hr.Staff? entry) result, CancellationToken token)
        {
            var entry = result.entry;

            // Deletes the account only when the failed entry points at the account this controller
            // created. An AccountId of zero, or an account found by lookup, is left alone.
            if (entry != null && entry.AccountId > 0 && entry.AccountId == _createdAccountId)
            {
                await _accounts.DeleteAsync(entry.AccountId, token);
            }

            // The original failure result is passed through unchanged after cleanup.
            return result.result;
        }
    }
}
