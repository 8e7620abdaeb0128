/*
 * Finds which organization owns a given record, and looks up schools and staff within an
 * organization. The filter overload takes the first id that is set, maps it to an entity kind and
 * hands the lookup to that kind's definition. The action overload builds a filter and forwards to
 * it. The other methods query schools by id or by organization, and staff by account within a
 * school's organization.
 */
using galneTra.Academics.ViewModels;
using galneTra.Platform.API;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Linq;
using System.Threading;
using System;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Entities;

namespace galneTra.Academics.Models;

/// <summary>
/// The primary constructor passes the factory to BaseAPI, which supplies the _repository that every
/// query here runs through.
/// </summary>
public class AcademicService(Factory factory) : BaseAPI<Account, AcademicService>(factory)
{
    /// <summary>
    /// Get Organization id by kind.
    /// </summary>
    /// <param name="queryFilter"></param>
    /// <returns>Organization Id</returns>
    public async Task<long?> GetOrganizationId(QueryFilter queryFilter, CancellationToken token)
    {
        // The order of the arms sets precedence, so the first arm that matches wins. For example,
        // a filter with both StudentId and SchoolId set resolves through Student. If no id is set,
        // the default arm leaves both kind and key at their defaults.
        var (kind, key) = queryFilter switch
        {
            { EnrollmentId: { } } => (EntityKind.Of<Academics.Models.Groups.Enrollment>(), queryFilter.EnrollmentId),
            { StudentId: { } } => (EntityKind.Of<Academics.Models.Schools.Student>(), queryFilter.StudentId),
            { StaffId: { } } => (EntityKind.Of<Staff>(), queryFilter.StaffId),
            { InvoiceId: { } } => (EntityKind.Of<Platform.Models.Finance.Payments.Invoice>(), queryFilter.InvoiceId),
            { GroupId: { } } => (EntityKind.Of<Academics.Models.Groups.Group>(), queryFilter.GroupId),
            { TrackId: { } } => (EntityKind.Of<Academics.Models.Groups.Track>(), queryFilter.TrackId),
            { SchoolId: { } } => (EntityKind.Of<Academics.Models.Schools.School>(), queryFilter.SchoolId),
            { CampaignId: { } } => (EntityKind.Of<Platform.Models.Organizations.Campaigns.Campaign>(), queryFilter.CampaignId),
            { AccountBookId: { } } => (EntityKind.Of<Platform.Models.Finance.Payments.AccountBook>(), queryFilter.AccountBookId),
            { OrganizationId: { } } => (EntityKind.Of<Platform.Models.Organizations.Organization>(), queryFilter.OrganizationId),
            _ => default
        };

        // The selected id is read as a nullable long so that a key left unset by the default arm
        // is caught by the check below.
        var id = (long?)key;

        // When no filter id is set, this returns null without touching the database.
        if (kind is null || id is null) return default;

        // The kind's definition supplies a delegate that takes the id, the database context and
        // the token and yields the owning organization id. This method returns that result
        // unchanged.
        return await Definition(kind!).GetOrganizationById!.Invoke(id, _repository.Db(), token);
    }

    /// <summary>
    /// Get Organization id by kind.
    /// </summary>
    /// <param name="queryFilterAction"></param>
    /// <returns>Organization Id</returns>
    public Task<long?> GetOrganizationId(Action<QueryFilter> queryFilterAction, CancellationToken token)
    {
        // A fresh filter is filled in by the caller's action, so the same arm precedence applies
        // as when a filter is passed in directly.
        var queryFilter = new QueryFilter();
        queryFilterAction(queryFilter);
        return GetOrganizationId(queryFilter, token);
    }


    /// <summary>
    /// Get staff by school
    /// </summary>
    /// <param name="accountId"></param>
    /// <param name="schoolId"></param>
    /// <returns>Staff</returns>
    public async Task<Staff> StaffBySchool(long accountId, long schoolId, CancellationToken token)
    {
        // The school's organization is read first. The staff row for the account is then matched
        // against that organization, with its Account loaded, and null is returned when no row
        // matches.
        var organizationId = await _repository.Of<Academics.Models.Schools.School>()
            .Where(e => e.Id == schoolId)
            .Select(e => e.OrganizationId)
            .FirstOrDefaultAsync(token);

        return await _repository.Of<Staff>()
            .Include(e => e.Account)
            .Where(e => e.AccountId == accountId && e.OrganizationId == organizationId)
            .FirstOrDefaultAsync(token);
    }

    /// <summary>
    /// Get Organization id by school
    /// </summary>
    /// <param name="schoolId"></param>
    /// <returns>Organization Id</returns>
    public async Task<long?> GetOrganizationId(long schoolId, CancellationToken token)
    {
        // This is the same school lookup as in StaffBySchool. An unknown school yields the default
        // value of OrganizationId.
        var organizationId = await _repository.Of<Academics.Models.Schools.School>()
            .Where(e => e.Id == schoolId)
            .Select(e => e.OrganizationId)
            .FirstOrDefaultAsync(token);
        return organizationId;
    }

    /// <summary>
    /// When an organization has several schools, only the first one returned is used. With no
    /// school the result is null.
    /// </summary>
    public async Task<long?> GetSchoolId(long? organizationId, CancellationToken token)
    {
        // Casting Id to long? is what makes an empty result come back as null rather than as zero.
        var schoolId = await _repository.Of<Academics.Models.Schools.School>()
            .Where(e => e.OrganizationId == organizationId)
            .Select(e => (long?)e.Id)
            .FirstOrDefaultAsync(token);
        return schoolId;
    }

    /// <summary>
    /// No ordering is applied, so when an organization has several schools, the one returned is
    /// whichever the database yields first, or null if there is none.
    /// </summary>
    public Task<Academics.Models.Schools.School?> GetSchool(long? organizationId, CancellationToken token)
    {
        return _repository.Of<Academics.Models.Schools.School>()
           .Where(e => e.OrganizationId == organizationId)
           .FirstOrDefaultAsync(token);
    }
}
