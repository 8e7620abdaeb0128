/*
 * Resets a school to a blank state through one API action. DoDeleteAllUnder checks write access,
 * loads the school with its staff, and adds a copy of it whose only staff member is a principal
 * tied to the calling account. It then opens a bank account, grants the default privileges and
 * spaces, and removes the old school. A long chain of hard deletes follows, filtered by the old
 * school id, in which rows are cleared before rows they point to, such as courses before groups
 * and groups before tracks. Staff accounts and their files are read early and deleted last, and
 * authorizations for the school id are reset at the end.
 */
using galneTra.Academics.Finance;
using galneTra.Communication.Standard;
using galneTra.Data.Standard;
using galneTra.Platform;
using galneTra.Platform.API;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Admissions;
using galneTra.Platform.Models.Campus;
using galneTra.Platform.Models.Campaigns;
using galneTra.Platform.Models.Enums;
using galneTra.Platform.Models.FileSystems;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Hr.Enums;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Schools.Orgs;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Studies;
using galneTra.Platform.Standard.Services;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Telemetry;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using galneTra.Platform.ViewModels.FileSystems;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Campus.Enums;
using galneTra.Platform.Models.Enums.Actions;
using galneTra.Platform.Models.Groups;
using galneTra.Platform.Models.Groups.Enums;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Rules.Enums;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Studies.Enums;
using galneTra.Data.Generator.Fakes;
using galneTra.Platform.Models.Schedules;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Identity;
using galneTra.Platform.Models.Economat;
using galneTra.Platform.Standard.Charting;
using galneTra.Platform.Standard.Enums;

namespace galneTra.Data.Generator;

public partial class DataGenerator : BaseAPI<School, DataGenerator>, IDataGenerator
{
    /// <summary>
    /// Returns NotFound only when no school has the given id; every other path, including a logged
    /// failure, answers Ok.
    /// </summary>
    public async Task<IActionResult> DoDeleteAllUnder(long schoolId, CancellationToken token)
    {
        try
        {
            // The write check runs before anything is read or changed, so a refused caller leaves
            // the data untouched.
            await Authz.EnsureCanWrite<School>(schoolId, token);

            // Captured before any delete so that the calling account's staff rows can be spared in
            // the staff hard delete further down.
            var accountId = _account.Id;

            // Lazy loading lets school.Students be read further down without an explicit Include.
            var data    = _repository.WithLazyLoading();
            // Staffs is loaded eagerly; only the identity fields of this entity are copied into
            // the new school.
            var school  = await data.Include(e => e.Staffs).FirstOrDefaultAsync(e => e.Id == schoolId, token);

            if(school is null)
            {
                return NotFound();
            }

            // The new school copies owner, address, logo and descriptive fields of the old one but
            // starts with a single staff member, so no classes, students or finances carry over.
            await data.Of<School>().AddAsync(new School
                                             {
                                              OwnerId     = school.OwnerId,
  				                                    AddressId   = school.AddressId,
  				                                    LogoId      = school.LogoId,
  				                                    Name        = school.Name,
  				                                    Description = school.Description,
  				                                    Academy     = school.Academy,
  				                                    Motto       = school.Motto,
  				                                    Setting     = school.Setting,
  				                                    Staffs      = new List<Staff>
  					                                                      {
  					                                                       new()
  					                                                       {
                                                            // The principal is attached to the calling account
                                                            // and approved by it at the current UTC time; the
                                                            // staff number is two Randomizer.Generate results
                                                            // joined by a hyphen.
                                                            AccountId  = _account.Id,
                                                            Number     = $"{Randomizer.Generate(2)}-{Randomizer.Generate(3)}",
                                                            ApprovedBy = _account.Id,
                                                            ApprovedOn = DateTimeOffset.UtcNow,
                                                            JobPosition = new()
                                                                          {
                                                                           Name =  Lang.The_Principal,
                                                                           Qualification = Lang.Doctoral_Degree,
                                                                           EmployerName  = school.Name,
                                                                           Address       = new AddressFaker().Generate(),      
                                                                           Status        = JobContractType.FullTime,
                                                                           StartOn       = DateTimeOffset.UtcNow
                                                                          }
                                                           }
  					                                                      }
                                             },
                                             token)
              .Throw();

            // Opens a bank account through the finances service for the id of the loaded school.
            await _finances.CreateSchoolBankAccount(school.Id, token);

            // Looks up the staff row linking the loaded school to its owner account; FirstAsync
            // throws when there is none, which lands in the catch below.
            var schoolStaff = await _repository.Of<Staff>().FirstAsync(e => e.SchoolId == school.Id   &&
                                                                            e.AccountId == school.OwnerId,
                                                                       token);

            // Combines the default privileges with the spaces and re-issues each as a new
            // Privilege with the same roles, area, permissions, module, space and order, marked
            // approved by the calling account now.
            await _authz
                 .Allow(_authz.Privileges().Union(_authz.Spaces())
                              .Select(p => new Privilege
                                           {
                                            SystemRoleId  = p.SystemRoleId,
                                            AllowRoleId   = p.AllowRoleId,
                                            AreaId        = p.AreaId,
                                            PermissionsId = p.PermissionsId,
                                            ModuleId      = p.ModuleId,
                                            SpaceId       = p.SpaceId,
                                            Order         = p.Order,
                                            ApprovedBy    = _account.Id,
                                            ApprovedOn    = DateTimeOffset.UtcNow
                                           }),
                        token);

            // Removes the old school record through the repository; the rest of its data goes
            // through the explicit hard deletes that follow.
            await data.Of<School>().DeleteAsync(schoolId, token);

            // Staff accounts are materialized now, while staff rows still exist, because the staff
            // hard delete below removes the only link from school to account. Null accounts, a
            // fixed set of full names and anything owned, created or approved by one fixed id are
            // kept out, and Distinct drops an account that appears on several staff rows.
            var accounts = (await data.Of<Staff>().Where(e => e.SchoolId == schoolId)
                                      .Select(e => e.Account)
                                      .ToListAsync(token))
                          .Where(e => e is not null                                                          &&
                                      e.FullName    != "Northwind Academy"                                 &&
                                      e.FullName    != "Northwind Academy Upper Campus"                    &&
                                      e.FullName    != "Maple Trading House"                               &&
                                      e.OwnerId     != 230340364                                           &&
                                      e.CreatedById != 230340364                                           &&
                                      e.ApprovedBy  != 230340364                                           &&
                                      e.FullName    != "Alex Sample" &&
                                      e.FullName    != "Robin Sample"                                
                                      )
                          .Distinct()
                          .ToList();

            // Schedules reach the school through discipline, course, group and track, so they go
            // before any of those rows.
            await _repository.Of<Schedule>()
                      .Where(e => e.Discipline.Courses.Any(c => c.Group.Track.SchoolId == schoolId))
                      .HardDeleteAsync(token);

            await data.Of<Building>()
                      .Where(e => e.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<AuditTrail>()
                      .Where(e => e.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            // Payments reach the school through their bank account's staff, so they go before the
            // staff rows and their pay records.
            await data.Of<Payment>()
                      .Where(e => e.BankAccount.Staff.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Paycheck>()
                      .Where(e => e.Staff.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Salary>()
                      .Where(e => e.Staff.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            // Deletes the job positions of this school's staff, selected through the staff
            // navigation, before the staff rows themselves.
            await data.Of<Staff>()
                      .Where(e => e.SchoolId == schoolId)
                      .Select(e => e.JobPosition)
                      .HardDeleteAsync(token);
            
            // Classes and lessons match on the same discipline-to-track path as schedules and are
            // cleared while courses still exist to match them.
            await data.Of<galneTra.Platform.Models.Studies.Class>()
                      .Where(e => e.Discipline.Courses.Any(c => c.Group.Track.SchoolId == schoolId))
                      .HardDeleteAsync(token);

            await data.Of<Lesson>()
                      .Where(e => e.Discipline.Courses.Any(c => c.Group.Track.SchoolId == schoolId))
                      .HardDeleteAsync(token);

            await data.Of<Course>()
                      .Where(e => e.Group.Track.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Enrollment>()
                      .Where(e => e.Group.Track.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Course>()
                      .Where(e => e.Group.Track.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Campaign>()
                      .Where(e => e.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<InvoiceItem>()
                      .Where(e => e.Plan.Campaign.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<Admission>()
                      .Where(e => e.Group.Track.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            await data.Of<BillingPlan>()
                      .Where(e => e.Campaign.SchoolId == schoolId)
                      .HardDeleteAsync(token);

            // Removes the school's staff rows except those of the calling account captured at the
            // start.
            await data.Of<Staff>()
                      .Where(e => e.SchoolId == schoolId && e.AccountId != accountId)
                      .HardDeleteAsync(token);

            await data.Of<Discipline>()
                      .Where(e => e.Courses.Any(c => c.Group.Track.SchoolId == schoolId))
                      .HardDeleteAsync(token);

            // Groups go before tracks because most filters above reach the school through
            // Group.Track.
            await data.Of<Group>().Where(e => e.Track.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<Track>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<Section>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<Activity>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<Term>().Where(e => e.Campaign.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<Campaign>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            // Removes files tied directly to the school; files owned by the collected accounts are
            // handled separately below.
            await data.Of<FileEntry>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            await data.Of<IdentityGroup>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            // Availabilities come from the lazily loaded Students of the school entity, so this
            // must run before the student hard delete; the set is built in memory and passed in as
            // a queryable.
            await data.Of<Availability>().HardDeleteAsync(school.Students.SelectMany(e => e.Availability).AsQueryable(), token);

            await data.Of<Student>().Where(e => e.SchoolId == schoolId).HardDeleteAsync(token);

            // Files owned by the collected accounts are read while those accounts still exist,
            // using their ids as the filter.
            var accountIds = accounts.Select(v => v.Id).ToArray();
            var files      = await data.Of<FileEntry>()
                                       .Where(e => accountIds.Contains(e.OwnerId.Value))
                                       .ToListAsync(token);

            // Accounts and their files are deleted from the in-memory lists built above rather
            // than by a new query.
            await data.Of<Account>().HardDeleteAsync(accounts.AsQueryable(), token);
            await data.Of<FileEntry>().HardDeleteAsync(files.AsQueryable(), token);
            
            // Resets the authorizations held for the old school id once its data is gone.
            await Authz.Reset(schoolId, token);
 

            return Ok();
        }
        catch (Exception exception)
        {
            // Any failure in the steps above, including the FirstAsync lookup, is logged here;
            // steps already completed stay applied.
            _logger.Error(exception);

            return Ok();
        }
    }
}
