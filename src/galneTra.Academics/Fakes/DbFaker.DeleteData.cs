using System.Linq.Expressions;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Models.Studies;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Telemetry;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Academics.Fakes;
public partial class DbFaker : galneTra.Platform.Models.Shared.Definition.Fake, galneTra.Academics.Models.Shared.IDbFaker
{
    public async Task<IActionResult> DeleteData(long id, CancellationToken token, bool keepOrganization = false)
    {
        try
        {
            var lazyRepository = _repository.WithLazyLoading(true);

            // IgnoreQueryFilters lets a school hidden by global query filters still be found and
            // wiped.
            School? school = await lazyRepository
                .IgnoreQueryFilters()
                .Where(e => (keepOrganization ? e.OrganizationId : e.Id) == id)
                .FirstOrDefaultAsync(token);
            // An unknown id returns Ok, so repeating a reset does no harm.
            if (school is null) return new OkResult();
            var schoolId = school.Id;
            // Captured before anything is deleted, because the organization row goes later.
            // Student and Staff rows whose AccountId matches this value are kept.
            var principalAccountId = school.Organization?.Principal?.AccountId;

            var organizationId = school.OrganizationId;
            // A kept organization keeps its own account book, under which new books are made.
            var organizationBookId = keepOrganization ? school.Organization?.AccountBookId : null;

            // Payment -> Invoice -> AccountBook(OrganizationId)
            // Payments go before their invoices. Payments without an invoice are not matched here.
            await DeleteAsync<Payment>(e => e.Invoice != null
                && e.Invoice.AccountBook.OrganizationId == organizationId);

            // Enrollment, Mark, Assiduity: the school's students' and those in its groups
            await DeleteAsync<Enrollment>(e => e.Student.SchoolId == schoolId || e.Group.Track.SchoolId == schoolId);
            // Enrollments point at their group's plan, so the plans go after them.
            await DeleteAsync<GroupPaymentPlan>(e => e.Group.Track.SchoolId == schoolId);
            await DeleteAsync<Mark>(e => e.Student.SchoolId == schoolId);
            // Attendance rows refer to schedules, so they are deleted before Schedule.
            await DeleteAsync<Assiduity>(e => e.Schedule.Activity.SchoolId == schoolId);

            // Schedule -> Lesson
            await DeleteAsync<Schedule>(e => e.Activity.SchoolId == schoolId);
            await DeleteAsync<Class>(e => e.Activity.SchoolId == schoolId);
            await DeleteAsync<Lesson>(e => e.Campaign.OrganizationId == organizationId);

            // School-Disciples structure
            // Collect discipline IDs from school's courses
            var courses = lazyRepository.Of<Course>(true);
            // Discipline ids must be read while the courses still exist, because deleting the
            // courses removes the only link back to them.
            var schoolDisciplineIds = await courses
                .Where(c => c.Group.Track.SchoolId == schoolId)
                .Select(c => c.DisciplineId)
                .Distinct()
                .ToListAsync(token);

            // Find disciplines exclusive to this school: used only by this school's courses
            var sharedDisciplineIds = schoolDisciplineIds.Count > 0
                ? await courses
                    .Where(c => c.Group.Track.SchoolId != schoolId
                        && schoolDisciplineIds.Contains(c.DisciplineId))
                    .Select(c => c.DisciplineId)
                    .Distinct()
                    .ToListAsync(token)
                : new List<long>();

            // If this school's courses use disciplines {1, 2, 3} and another school's course uses
            // 2, then only 1 and 3 are deleted.
            var exclusiveDisciplineIds = schoolDisciplineIds
                .Except(sharedDisciplineIds)
                .ToList();

            // Delete courses of this school
            await DeleteAsync<Course>(e => e.Group.Track.SchoolId == schoolId);

            // Delete exclusive disciplines (only used by this school)
            if (exclusiveDisciplineIds.Count > 0)
            {
                await DeleteAsync<Discipline>(e => exclusiveDisciplineIds.Contains(e.Id));
            }

            // Dependents go first: groups before tracks, and rooms before buildings.
            await DeleteAsync<Group>(e => e.Track.SchoolId == schoolId);
            await DeleteAsync<Track>(e => e.SchoolId == schoolId);
            await DeleteAsync<Room>(e => e.Building.SchoolId == schoolId);
            await DeleteAsync<Building>(e => e.SchoolId == schoolId);

            // Activity (SchoolEntity<Activity>, not RootEntity)
            await DeleteAsync<Activity>(e => e.SchoolId == schoolId);

            // Organization-scoped entities (no schoolId FK)
            await DeleteAsync<Invoice>(e => e.AccountBook.OrganizationId == organizationId);
            // The organization (unless kept), its students and its staff point at their books (and the organization at its principal): those links go first.
            if (!keepOrganization) await _repository.Of<Organization>(true).Where(e => e.Id == organizationId).ExecuteUpdateAsync(s => s.SetProperty(e => e.AccountBookId, (long?)null).SetProperty(e => e.PrincipalId, (long?)null), token);
            await _repository.Of<Student>(true).Where(e => e.SchoolId == schoolId).ExecuteUpdateAsync(s => s.SetProperty(e => e.AccountBookId, (long?)null), token);
            await _repository.Of<Staff>(true).Where(e => e.OrganizationId == organizationId).ExecuteUpdateAsync(s => s.SetProperty(e => e.AccountBookId, (long?)null), token);
            // Subscriptions hold their books, as payment plans hold their years: each goes first.
            await DeleteAsync<PaymentPlanSubscription>(e => e.AccountBook.OrganizationId == organizationId);
            await DeleteAsync<AccountBook>(e => e.OrganizationId == organizationId && e.Id != organizationBookId);
            await DeleteAsync<Student>(e => e.SchoolId == schoolId && e.AccountId != principalAccountId);
            // The principal's staff row stays only with a kept organization: it would hold the organization's delete.
            await DeleteAsync<Staff>(e => e.OrganizationId == organizationId && (!keepOrganization || e.AccountId != principalAccountId));

            await DeleteAsync<PaymentPlan>(e => e.Campaign.OrganizationId == organizationId);
            await DeleteAsync<Campaign>(e => e.OrganizationId == organizationId);

            // Finally delete School, unless the organization's demo data alone is cleared.
            if (!keepOrganization) await DeleteAsync<School>(e => e.OrganizationId == organizationId);

            // The organization goes last, after every row scoped to it (its audit trail too).
            if (!keepOrganization) await DeleteAsync<galneTra.Platform.Models.Security.Auditing.AuditTrail>(e => e.OrganizationId == organizationId);
            if (!keepOrganization) await DeleteAsync<Organization>(e => e.Id == organizationId);

            // Authorization is reset only after every delete has completed.
            return await _authz.Reset(organizationId, token);
        }
        catch (Exception ex)
        {
            // Each ExecuteDeleteAsync takes effect as soon as it runs. Deletes that finished
            // before a failure are not undone here; the failure is answered.
            _logger.Error(ex);
            return ex.Error();
        }

        // ExecuteDeleteAsync runs set-based SQL and bypasses the change tracker, so entities
        // already loaded in this context are left stale.
        async Task DeleteAsync<T>(Expression<Func<T, bool>> predicate) where T : class, galneTra.Platform.Standard.Models.Entities.IRootEntity, galneTra.Platform.Standard.Models.Entities.IHaveId
            => await _repository.Of<T>(true).Where(predicate).ExecuteDeleteAsync(token);
    }
}
