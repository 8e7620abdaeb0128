/*
 * Serves student records through a generic API controller base that supplies the shared add,
 * patch, delete, numbering and number-lookup steps. Adding a student first sets the calling
 * account as owner and can attach a parent account. Once the entry is saved, a callback opens the
 * student's account book, moves any face image file to the student, may enqueue an approval email
 * and grants the student's own account read rights. Reads load the student with account details,
 * enrollments and parent. Queries check read rights on the filter's organization, search by text,
 * filter by school and enrollment, and page newest first.
 */
namespace galneTra.Academics.Schools;

using galneTra.Academics.Models;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Students;
using galneTra.Academics.ViewModels.Students.Forms;
using galneTra.Platform.API;
using galneTra.Platform.Definition;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Definition;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Organizations.Campaigns;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Shared.Addresses;
using JsonPatchDocument = Microsoft.AspNetCore.JsonPatch.JsonPatchDocument;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;

using Bogus;

using Microsoft.EntityFrameworkCore;

using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// The base receives only the factory; the other services are held in the fields below for the
/// student-specific steps.
/// </summary>
public class StudentController(Fake fakes, IFilesService files, AcademicService academics, IAccountBookService accountBooks, galneTra.Communication.Standard.Defs.IEmailService emails, Factory factory) : ApiController<Student, StudentModel, StudentCreateForm, StudentUpdateForm, StudentController>(factory)
{
    private readonly IAccountBookService _accountBooks = accountBooks;
    private readonly Fake _fakes = fakes;
    private readonly IFilesService _files = files;
    private readonly AcademicService _academics = academics;
    private readonly galneTra.Communication.Standard.Defs.IEmailService _emails = emails;

    /// <summary>Shapes the form before it is added.</summary>
    private static Task<TForm> Of<TForm>(TForm form, Func<TForm, Task<TForm>> shape) => shape(form);

    public async Task<IActionResult> Add([FromBody] StudentCreateForm form, CancellationToken token)
    {
        // Of only invokes the lambda on the form, so the form is shaped before AddAsync sees it;
        // the onSucceeded callback then works on the added entry and its Id.
        return await AddAsync(await Of(form, async (e) =>
        {
            // The owner is always the calling account, replacing any value the client sent.
            e.AccountId = _account.Id;
            // The parent account is looked up only when a parent id was given.
            if (e.ParentsId is not null)
                e.Parent = await _repository.Of<Account>(true).FirstObjectEagerAsync(parent => parent.Id == e.ParentsId, token);

            return e;
        }),
        onSucceeded: async entry =>
        {
            // The book is tied to this student and its owner, sits under the organization's book,
            // and takes invoices and subscriptions but no payments or transfers in or out.
            AccountBook student = await _accountBooks.GetBook(e =>
            {
                e.EntityKind = EntityKind.Of<Student>();
                e.EntityId = entry.Id;
                e.OwnerAccountId = entry.AccountId;
                e.IsChildToOrganizationBook = true;
                e.AcceptsPayments = false;
                e.AllowsTransfersIn = false;
                e.AllowsTransfersOut = false;
                e.AcceptsInvoices = true;
                e.AcceptsSubscriptions = true;
            }, token);

            // The Id is copied to a local so the query below captures a plain value.
            long entryId = entry.Id;
            // The projection reads only the face file id of the student's account biometric; it is
            // null when there is none.
            long? imageFileId = await _repository
                .Where(e => e.Id == entryId)
                .Select(e => new { Account = new { Biometric = new { e.Account.Biometric.FaceId } } })
                .Select(e => e.Account.Biometric.FaceId)
                .FirstOrDefaultAsync(token);

            if (imageFileId is not null)
                await _files.Move(imageFileId, entry, token);

            // The check uses the calling account's email, not the student's. A missing account or
            // an empty email skips the email, and so does a disabled email service.
            if ((await _accounts.Get(_account.Id, token))?.Email.NotEmpty() == true && _emails.IsEnabled)
                await _emails.Enqueue(entry.AccountId, galneTra.Platform.Standard.Models.Shared.Enums.EmailTemplate.StudentApproved, new EntityTarget(EntityKind.Of<Student>(), entry.Id), token);

            // Gives the student's own account read access to this student record.
            await _authz.Grant(entry, accountId: entry.AccountId, EntityAction.Read, token).NoThrow();

            return Ok;
        });
    }

    [HttpPatch]
    public Task<IActionResult> Update(Id id, [FromBody] JsonPatchDocument<StudentUpdateForm> patchDocument, CancellationToken token)
    {
        return UpdateAsync(id, patchDocument);
    }

    public async Task<IActionResult> Get(Id id, CancellationToken token)
    {
        // The anonymous object names the navigations to load with the student: photo, address,
        // email, phone, face id, enrollments and parent.
        return OkAt(Map<StudentModel>(await _repository.FirstEagerAsync(_repository.Include(_repository.Where(e => e.Id == (long)id), e => new
        {
            e.Account.Photo,
            e.Account.Address,
            e.Account.Email,
            e.Account.PhoneNumber,
            e.Account.Biometric.FaceId,

            e.Enrollments,
            e.Account.Parent
        }), token)));
    }

    public Task<IActionResult> Delete(Id id)
    {
        return DeleteAsync(id);
    }

    public Task<IActionResult> NextNumber(CancellationToken token)
    {
        return NextNumberAsync();
    }

    public Task<IActionResult> NumberExist(string number, CancellationToken token)
    {
        return NumberExistAsync(number);
    }

    /// <summary>The student of that number (none when no student has it).</summary>
    public async Task<IActionResult> ByNumber(string number, CancellationToken token)
        => await ByNumberAsync(number) is Student student ? await Get(student.Id, token) : NoContent;

    /// <summary>
    /// Reports whether the calling account already owns at least one student.
    /// </summary>
    public async Task<bool> Any(CancellationToken token)
    {
        long accountId = _account.Id;
        return await _repository.Of<Student>(true).AnyAsync(e => e.AccountId == accountId, token);
    }

    public async IAsyncEnumerable<StudentModel> Query([FromQuery] QueryFilter queryFilter, [FromQueryCase("notEnrolled")] bool? notEnrolled, [EnumeratorCancellation] CancellationToken token)
    {
        // Loads each listed student's account, address, enrollments and parent for mapping.
        IQueryable<Student> query = _repository
            .Include(
            [
                e => new
                {
                    e.Account,
                    e.Account.Address,

                    e.Enrollments,

                    Parent = new
                    {
                        e.Account.Parent
                    }
                }
            ]);

        // Read rights are checked against the organization of the filter's school (or other id)
        // before any student is listed.
        await EnsureCanRead(await _academics.GetOrganizationId(queryFilter, token));
        query = await SearchByString(query, queryFilter, token);

        // Students of the filter's school, newest first; notEnrolled keeps those with no
        // enrollment (in the filter's campaign, when one is given).
        long? schoolId = queryFilter.SchoolId, campaignId = queryFilter.CampaignId;
        // If notEnrolled is true and campaignId is 7, a student enrolled only in campaign 3 is
        // kept and one enrolled in 7 is dropped. With no campaign, any enrollment drops the
        // student. A null or false notEnrolled applies no enrollment filter. Skip and Take page
        // the sorted result.
        foreach (var student in query.Where(e => (schoolId == null || e.SchoolId == schoolId) && (notEnrolled != true || !e.Enrollments.Any(v => campaignId == null || v.CampaignId == campaignId)))
            .OrderByDescending(e => e.CreatedOn).Skip(queryFilter.Skip).Take(queryFilter.Take))
            yield return Map<StudentModel>(student);
    }

    [NonAction]
    private Task<IQueryable<Student>> SearchByString(IQueryable<Student> query, [FromQuery] QueryFilter queryFilter, CancellationToken token)
    {
        var search = queryFilter.Search;
        // A null or empty search returns the query unchanged. Otherwise a student matches when the
        // text appears anywhere in the first name, last name, number or email, so "ann" matches
        // "Joanne". Nothing is awaited, hence Task.FromResult.
        return Task.FromResult(string.IsNullOrEmpty(search) ? query : query.Where(v =>
            EF.Functions.Like(v.Account.FirstName, $"%{search}%") ||
            EF.Functions.Like(v.Account.LastName, $"%{search}%") ||
            EF.Functions.Like(v.Number, $"%{search}%") ||
            EF.Functions.Like(v.Account.Email, $"%{search}%")));
    }

    public async IAsyncEnumerable<CampaignModel> Campaigns(Id studentId, [EnumeratorCancellation] CancellationToken token)
    {
        Student? student = await _repository
            .Where<Student>(str => str.Id == (long)studentId)
            .FirstObjectAsync(token);

        // An unknown student id yields an empty sequence rather than an error.
        if (student is null)
            yield break;

        // Campaign ids come from the student's enrollments; a repeated id does no harm because it
        // is only used in Contains.
        List<long> campaignIds = await _repository.Of<galneTra.Academics.Models.Groups.Enrollment>(true).Where(e => e.StudentId == (long)studentId).Select(e => e.CampaignId).ToListAsync(token);
        // Campaigns are read untracked and sorted by name.
        List<Campaign> campaigns = await _repository.Of<Campaign>(true)
            .AsNoTracking()
            .Where(camp => campaignIds.Contains(camp.Id))
            .OrderBy(camp => camp.Name)
            .ToListAsync(token);

        // Start and end dates are converted to DateTime and stay null when unset.
        foreach (Campaign camp in campaigns)
            yield return new CampaignModel
            {
                Id = camp.Id,
                Name = camp.Name,
                StartOn = camp.StartOn?.DateTime,
                EndsOn = camp.EndsOn?.DateTime,
            };
    }
}
