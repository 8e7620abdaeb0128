/*
 * Serves the staff HTTP endpoints over the base controller's `_repository`, `Mapper` and its
 * generic add, update, get, delete and query helpers. The query endpoints read distinct
 * qualification and department names and count staff per department for a school. Adding a staff
 * member also creates a finance bank account for the new entry and sends a created notification
 * through the injected services. The read endpoints include the staff member's account and job
 * position, and they load the account's address separately when it is not already attached.
 */
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using galneTra.Academics.Finance;
using galneTra.Communication.Standard;
using galneTra.Data.Standard;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Hr;
using galneTra.Platform.ViewModels.Hr.Staffs;
using galneTra.Platform.ViewModels.Hr.Staffs.Forms;
using galneTra.Platform.ViewModels.Shared.Addresses;
using galneTra.Security.Authorization;
using galneTra.Security.Standard.Constructs;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace galneTra.Academics.Hr
{
    public class StaffController : ApiController<Staff, StaffModel, StaffController>
    {
        /// <summary>
        /// Used only by `Add`, which sends the created notification for a new staff entry.
        /// </summary>
        private readonly INotificationService _notifications;
        /// <summary>
        /// Used only by `Add`, which creates a bank account keyed by the new staff entry's id.
        /// </summary>
        private readonly FinanceService _finance; 

        public StaffController(
            INotificationService notifications,
            FinanceService finance,
            Factory factory) : base(factory)
        {
            _notifications = notifications;
            _finance = finance;
           
        }

        #region Query

        /// <summary>
        /// Query Qualification
        /// </summary>
        public async IAsyncEnumerable<string> Qualifications([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            // Reads the distinct non-null qualifications of all staff across every school. The
            // query runs fully before anything is yielded, so cancellation only takes effect
            // during the database call.
            var qualifications =
                await _repository
               .Where(e => e.JobPosition.Qualification != null)
               .Select(e => e.JobPosition.Qualification)
               .Where(e => e != null)
               .Distinct()
               .ToListAsync(token);

            // When no staff member has a qualification, three localized placeholder qualifications
            // are returned in place of an empty list.
            if (qualifications.Count < 1)
            {
                yield return Lang.HrService_Computer_Engineer;
                yield return Lang.HrService_Doctorate_in_Mathematics;
                yield return Lang.HrService_Master_In_English;
                yield break;
            }

            foreach (var department in qualifications)
            {
                yield return department;
            }
        }

        /// <summary>
        /// Query Department
        /// </summary>
        public async IAsyncEnumerable<string> Departments([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token)
        {
            // Works like `Qualifications` across all schools, but gives no fallback values, so an
            // empty store yields nothing.
            var departments = 
                await _repository
               .Where(e => e.JobPosition.Department != null)
               .Select(e => e.JobPosition.Department)
               .Where(e => e != null)
               .Distinct()
               .ToListAsync(token);

            foreach (var department in departments)
            {
                yield return department;
            }
        }

        public async IAsyncEnumerable<KeyValue> ByCampaign(
            Id campaignId,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token
        )
        {
            // Resolves the campaign from the campaign repository, and its `SchoolId` and `EndsOn`
            // scope every count below. Only staff created strictly before the campaign ends are
            // counted.
            var campaign = await _repository.Of<Campaign>(true)
                     .FirstAsync(campaignId, token);

            {
                var result = await EnsureCanRead(campaign.SchoolId);

            }
            {
                // Staff without a department are reported first under an empty key. For example, 4
                // such staff give the key "" with the value 4, and the entry is left out when the
                // count is 0.
                var all = new KeyValue { Key = string.Empty };
                all.Value = await _repository.CountAsync(e =>
                e.SchoolId == campaign.SchoolId &&
                e.JobPosition.Department == null &&
                e.CreatedOn < campaign.EndsOn, token);
                if (all.Value > 0)
                    yield return all;
            }


            // Distinct department names in the campaign's school, used as the keys of the
            // per-department counts that follow.
            var schoolDepartments = await
                _repository.Where(e => e.SchoolId == campaign.SchoolId && e.JobPosition.Department != null)
                    .Select(e => e.JobPosition.Department)
                    .OrderBy(e => e)
                    .Distinct()
                    .ToListAsync(token);

            foreach (var department in schoolDepartments)
            {
                var keyValueModel = new KeyValue { Key = department };

                // Each department costs one extra count query. Unlike the name list, this count
                // also requires `CreatedOn` before the campaign end, so a department whose staff
                // all joined later gives 0 and is skipped.
                keyValueModel.Value = await _repository.CountAsync(e =>
                e.SchoolId == campaign.SchoolId &&
                e.JobPosition.Department == department &&
                e.CreatedOn < campaign.EndsOn, token);

                if (keyValueModel.Value > 0)
                    yield return keyValueModel;
            }
        }

        public async IAsyncEnumerable<DepartmentModel> Departments(
                    Id schoolId,
            [FromQuery] QueryFilter queryFilter,
           [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token
       )
        {
            // Department names come from this school only. Each one later triggers two more
            // queries, one to load its staff and one to count them.
            var schoolDepartments = await
                _repository
                    .Where(e => e.SchoolId == schoolId && e.JobPosition.Department != null)
                    .Select(e => e.JobPosition.Department)
                    .OrderBy(e => e)
                    .Distinct()
                    .ToListAsync(token);

            // The group of staff with no department, under an empty `Name`, is yielded first even
            // when it holds no one.
            var all = new DepartmentModel
            {
                Name = string.Empty,
                Employees = await _repository.Where(e => e.SchoolId == schoolId && !(e.JobPosition.Department != null))
                    .ToListAsync(token)
            };
            {
                all.Department =  await _repository.Where(e => e.SchoolId == schoolId && !(e.JobPosition.Department != null)).CountAsync();
                yield return all;
            }

            foreach (var schoolDepartment in schoolDepartments)
            {
                // For each department, `Employees` holds the loaded staff rows and `Department`
                // holds their count from a separate query, so the two values can differ if rows
                // change between the queries.
                var deptmodel = new DepartmentModel
                {
                    Name = schoolDepartment,
                    Employees = await _repository.Where(e => e.SchoolId == schoolId
                    && e.JobPosition.Department == schoolDepartment)
                    .ToListAsync(token)
                };

                deptmodel.Department =  await _repository.Where(e => e.SchoolId == schoolId
                && e.JobPosition.Department == schoolDepartment).CountAsync();

                yield return deptmodel;
            }
        }

        #endregion Query

        #region Add

        [HasPermission(Permission.HumanResourceManagement)]
        public async Task<IActionResult> Add(
            CreateStaffForm form,
            CancellationToken token)
        {
            // Two callbacks go to `AddAsync`. In the second, a failed bank-account creation
            // returns its failure result at once and skips the created notification.
            return await AddAsync(form,
            entry =>
           _notifications.Created(entry, token),
            async entry =>
            {
                // The bank account is keyed by the new entry's id, so this runs only once the
                // entry has been given an id. Both of the other arguments are passed as null.
                var accountResult = await _finance.CreateBankAccount(entry.Id, null, null, token);
                if (accountResult.IsFailure()) return accountResult;

                return await _notifications.Created(entry, token);
            });
        }

        #endregion Add

        #region Edit

        public Task<IActionResult> Update(
                            Id id,
            [FromBody] JsonPatchDocument<UpdateStaffForm> patchDocument,
                CancellationToken token)
        {
            // The patch document is applied through the base update helper, using the id converted
            // to `long`.
            return UpdateAsync(
                (long)id,
                patchDocument);
        }


        #endregion Edit

        #region Get

        [Produces(typeof(StaffModel))]
        public async Task<IActionResult> Get(
            Id id,
            CancellationToken token)
        {
            // `Account` and `JobPosition` are included because the address fallback below reads
            // `model.Account`.
            var model =
                     await GetAsync<StaffModel>(
                                id: (long)id,
                                customizeIncludes: source => source
                                    .Include(v => v.Account)
                                    .Include(v => v.JobPosition));

            if (model == null)
                return NotFound<Staff>(id);

            // An address that was not loaded with the account is fetched by `AddressId` from the
            // address repository and set on the model before it is returned.
            if (model.Account.Address == null)
            {
                var address = await _repository
                    .Of<Platform.Models.Social.Address>(true)
                    .FirstAsync<AddressModel>(model.Account.AddressId, token);

                model.Account.Address = address;
            }

            return Ok(model);
        }
        public Task<IActionResult> NextNumber(
                            CancellationToken token)
        {
            return NextNumberAsync();
        }

        /// <summary>
        /// Finds the staff record that links a given account to a given school and maps it to a
        /// `StaffModel`.
        /// </summary>
        public async Task<StaffModel> Get(
            Id accountId,
            Id schoolId, CancellationToken token)
        {
            var entry =
                await _repository.FirstOrDefaultAsync(e =>
                e.SchoolId == schoolId &&
                e.Account.Id == accountId, token);

            var model = Mapper.Map<StaffModel>(entry);

            return model;
        }

        public async Task<IActionResult> Delete(
            Id id,
            CancellationToken token)
        {
            return await DeleteAsync(id);
        }

        public Task<IHaveNumber> ByNumber(string number, CancellationToken token)
        {
            return ByNumberAsync(number);
        }

        public Task<IActionResult> Exist(Id id, CancellationToken token)
        {
            return ExistAsync((long)id);
        }
        public async IAsyncEnumerable<StaffModel> Query(
              [FromQuery] QueryFilter queryFilter,
             [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token
         )
        {
            // Paging is normalized before the base query reads the filter.
            queryFilter.NormalizePaging();

            await foreach (var item in Query<StaffModel>(queryFilter))
            {
                // A cancelled token ends the stream quietly, with no exception, and returns the
                // items already yielded.
                if (token.IsCancellationRequested) yield break;

                yield return item;
            }
        }

        public async IAsyncEnumerable<StaffModel> Query(Id schoolId,
            [FromQuery] QueryFilter queryFilter,
            [System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken token
        )
        {
            queryFilter.NormalizePaging();

            // The search matches any of seven account or job fields as a substring. For example,
            // "ann" matches "Joanna". A null `Search` interpolates to "%%", which matches any
            // non-null value.
            await foreach (var item in Query<StaffModel>(
                queryFilter,
                e => e.SchoolId == schoolId,
                source => source
                    .Include(v => v.Account)
                    .Include(v => v.JobPosition)
                    .Where(v =>
                        EF.Functions.Like(v.Account.FirstName, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.Account.LastName, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.Account.Number, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.JobPosition.Name, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.JobPosition.Department, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.Account.PlaceOfBirth, $"%{queryFilter.Search}%") ||
                        EF.Functions.Like(v.Account.Email, $"%{queryFilter.Search}%"))))
            {
                // Each yielded staff member with an account costs one more address query, so a
                // page of 20 can add 20 round trips.
                if (item.Account is not null)
                {
                    var addressResult =
                        await _repository.Of<Platform.Models.Social.Address>(true)
                            .FirstAsync<AddressModel?>(
                                item.Account.AddressId, token);

                    item.Account.Address = addressResult;
                }

                if (token.IsCancellationRequested)
                    yield break;

                yield return item;
            }
        }

        #endregion Get
    }
}
