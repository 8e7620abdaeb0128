/*
 * Registers the academic entity kinds with the platform's permission builder. For each kind it
 * gives lambdas that find the organization a record belongs to, its parent record, and for some
 * kinds a display name or principal account. Many organization lambdas try the cheapest source
 * first: a loaded navigation property, then a foreign key passed to another kind's
 * GetOrganizationById, then a query on the record's own Id. This lets lookups chain through
 * School, Group, Schedule, Campaign and PaymentPlan. Nested builders attach child kinds such as
 * terms, sections, groups, courses, lessons, classes, rooms and invoice lines, whose lambdas
 * return the parent's foreign key. Organizations lists schools as spaces, and ConfigureServices
 * adds the module's services.
 */
using AutoMapper;
using galneTra.Academics.Admissions;
using galneTra.Academics.Fakes;
using galneTra.Academics.Migrators;
using galneTra.Academics.Models.Finance;
using galneTra.Academics.Models.Shared;
using galneTra.Academics.Calendar;
using galneTra.Academics.Finance;
using galneTra.Academics.Hr;
using galneTra.Academics.Models;
using galneTra.Academics.Models.Admissions;
using galneTra.Academics.Models.Campus;
using galneTra.Academics.Models.Examinations;
using galneTra.Academics.Models.Groups;
using galneTra.Academics.Models.Hr;
using galneTra.Academics.Models.Schedules;
using galneTra.Academics.Models.Studies;
using galneTra.Academics.Models.Schools;
using galneTra.Academics.Reporting;
using galneTra.Academics.Scheduling;
using galneTra.Academics.Studies;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Data;
using galneTra.Data.Standard;
using galneTra.Platform;
using galneTra.Platform.API.Modules;
using galneTra.Platform.Finance;
using galneTra.Platform.Models.Finance.Definitions;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Organizations.Campaigns;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.Standard.Modularity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel.DataAnnotations;

namespace galneTra.Academics
{
  /// <summary>
  /// Because ResourceType is set, the Name "Academics" is a key looked up in the resource class R
  /// rather than literal display text.
  /// </summary>
  [Display(Name = "Academics", ResourceType = typeof(R))]
  [AppModule(null, DependsOn = new[] { typeof(DataModule), typeof(AdmissionsModule), typeof(ApiModule) })]
  public class AcademicsModule : AppModule<AcademicsModule>
  {
    // The whole permission tree is declared in this one builder chain handed to the base
    // constructor. A kind registered here can be resolved through EntityKind.Get<T>() by the
    // lambdas of other kinds.
    public AcademicsModule() : base(builder =>
    {
      // Campaign's nested builder adds Term and Section. Term's lambda reports the campaign as its
      // parent by returning CampaignId directly, without touching the database.
      builder.Add<Campaign>(PermissionScope.Organization, b => b
        .Add<Term>(PermissionScope.Organization, null, null, null, (entity, _, _) => Task.FromResult((long?)entity.CampaignId))
        .Add<Section>()
      , null, async (entry, context, token) =>
      {
        // A null entry yields the default organization id instead of querying.
        if (entry == null)
          return default;

        // A campaign that already carries its OrganizationId needs no query; otherwise the next
        // line reads the stored value by Id.
        if (entry.OrganizationId.NotEmpty())
          return entry.OrganizationId;

        return await context.Set<Campaign>().Where(v => v.Id == entry.Id).Select(v => v.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<Student>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // The first step uses the school navigation when it is loaded and has an organization,
        // avoiding any database call.
        if (entry?.School?.OrganizationId.NotEmpty() == true)
          return entry.School.OrganizationId;

        // With only the foreign key known, the lookup is delegated to the School kind's resolver.
        // For example, SchoolId 12 becomes School's own lookup of school 12's organization.
        if (entry?.SchoolId.NotEmpty() == true)
          return await EntityKind.Get<School>().GetOrganizationById(entry.SchoolId, context, token);

        // The last resort reads School.OrganizationId from the stored student row. It only runs
        // when the entry has an Id.
        if (entry?.Id.NotEmpty() == true)
          return await context.Set<Student>().Where(v => v.Id == entry.Id).Select(v => v.School.OrganizationId).FirstOrDefaultAsync(token);

        // Reached when the entry is null or has no school, no SchoolId and no Id.
        return default;
      }, null, null, async (entry, context, token) =>
      {
        // The first tuple element is the first and last name joined by a space; the second element
        // is always the default string here.
        if (entry.Account != null)
          return ($"{entry.Account.FirstName} {entry.Account.LastName}", default(string));

        // The name is concatenated inside the query, so only one string comes back. If no row
        // matches, data is null.
        var data = await context.Set<Student>().Where(v => v.Id == entry.Id).Select(v => v.Account.FirstName + " " + v.Account.LastName).FirstOrDefaultAsync(token);
        return (data, default);
      })
      .Add<Track>(PermissionScope.Organization, b => b
        .Add<Group>(PermissionScope.Organization, null, null, null, async (entry, context, token) =>
        {
          // A group's parent is its track, so the parent lambda returns TrackId when the entry
          // already has one.
          if (entry != null && entry.TrackId.NotEmpty())
            return entry.TrackId;

          // Falls back to the stored TrackId of the group with the same Id.
          return await context.Set<Group>().Where(e => e.Id == entry.Id).Select(e => e.TrackId).FirstOrDefaultAsync(token);
        })
        .Add<Course>(PermissionScope.Organization, null, null, null, async (entry, context, token) =>
        {
          // A course has no track key of its own in this code, so its parent track is taken from
          // the loaded Group first.
          if (entry?.Group != null && entry.Group.TrackId.NotEmpty())
            return entry.Group.TrackId;

          // Without a loaded group, the track is read through the stored course row's Group.
          return await context.Set<Course>().Where(e => e.Id == entry.Id).Select(e => e.Group.TrackId).FirstOrDefaultAsync(token);
        })
      , null, async (entry, context, token) =>
      {
        // Track's nested builder adds Group and Course; this lambda resolves the track's own
        // organization.
        if (entry == null)
          return default;

        // Delegates to the School kind, so a track with SchoolId set never queries the Track
        // table.
        if (entry.SchoolId.NotEmpty())
          return await EntityKind.Get<School>().GetOrganizationById(entry.SchoolId, context, token);

        // The Track table is only queried when SchoolId is empty.
        return await context.Set<Track>().Where(v => v.Id == entry.Id).Select(v => v.School.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<Enrollment>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // The full Group → Track → School chain must be loaded for this shortcut.
        if (entry?.Group?.Track?.School?.OrganizationId.NotEmpty() == true)
          return entry.Group.Track.School.OrganizationId;

        // With only GroupId, the Group kind resolves the organization, and that resolver in turn
        // follows the track and school.
        if (entry.GroupId.NotEmpty())
          return await EntityKind.Get<Group>().GetOrganizationById(entry.GroupId, context, token);

        // Final fallback: the organization reached from the stored enrollment's Group, Track and
        // School.
        return await context.Set<Enrollment>().Where(v => v.Id == entry.Id).Select(v => v.Group.Track.School.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<School>(PermissionScope.Organization, null, null, async (entry, context, token) => 
        entry?.OrganizationId.NotEmpty() == true ? entry.OrganizationId : (entry.Id.IsEmpty() ? 0 : await context.Set<School>().Where(o => o.Id == entry.Id).Select(o => o.OrganizationId).FirstOrDefaultAsync(token)),
        async (entry, context, token) => 
          entry?.OrganizationId.NotEmpty() == true ? entry.OrganizationId : (entry.Id.IsEmpty() ? 0 : await context.Set<School>().Where(o => o.Id == entry.Id).Select(o => o.OrganizationId).FirstOrDefaultAsync(token)),
        async (entry, context, token) => await context.Set<Organization>().Where(o => o.Id == entry.OrganizationId).Select(o => o.Principal.AccountId).FirstOrDefaultAsync(token))
      .Add<Discipline>(PermissionScope.Organization, b => b
        .Add<Lesson>(PermissionScope.Organization, null, null, null, (entity, _, _) => Task.FromResult((long?)entity.DisciplineId))
        .Add<Class>(PermissionScope.Organization, null, null, null, (entity, _, _) => Task.FromResult((long?)entity.DisciplineId))
      , null, async (entry, context, token) => entry.Courses?.FirstOrDefault()?.GroupId is { } groupId && groupId.NotEmpty() ? 
          await EntityKind.Get<Group>().GetOrganizationById(groupId, context, token)
        : await context.Set<Discipline>().Where(v => v.Id == entry.Id).Select(v => (long?)v.Courses.FirstOrDefault().Group.Track.School.OrganizationId).FirstOrDefaultAsync(token))
      .Add<Mark>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // A mark belongs to the organization of its schedule. The Schedule kind is asked first,
        // which may itself delegate to Activity.
        if (entry.ScheduleId.NotEmpty())
          return await EntityKind.Get<Schedule>().GetOrganizationById(entry.ScheduleId, context, token);

        // Without ScheduleId, the path runs Schedule → Discipline → first course → Group → Track →
        // School. So the organization is taken from whichever course comes first for that
        // discipline.
        return await context.Set<Mark>().Where(e => e.Id == entry.Id).Select(e => e.Schedule.Discipline.Courses.Select(c => c.Group.Track.School.OrganizationId).FirstOrDefault()).FirstOrDefaultAsync(token);
      })
      .Add<Room>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        await context.Set<Room>().Where(e => e.Id == entry.Id).Select(e => e.Building.School.OrganizationId).FirstOrDefaultAsync(token)
      )
      .Add<Building>(PermissionScope.Organization, b => b
        .Add<Room>(PermissionScope.Organization, null, null, null, (entity, _, _) => entity.BuildingId.NotEmpty() ? Task.FromResult((long?)entity.BuildingId) : Task.FromResult<long?>(null))
      , null, async (entry, context, token) =>
      {
        // Building is resolved through its school. Its nested Room registration returns BuildingId
        // as parent, or null when BuildingId is empty.
        if (entry.SchoolId.NotEmpty())
          return await EntityKind.Get<School>().GetOrganizationById(entry.SchoolId, context, token);

        // Queries the stored building's School.OrganizationId when SchoolId is not set.
        return await context.Set<Building>().Where(e => e.Id == entry.Id).Select(e => e.School.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<Activity>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // An activity resolves through its SchoolId the same way a building does.
        if (entry.SchoolId.NotEmpty())
          return await EntityKind.Get<School>().GetOrganizationById(entry.SchoolId, context, token);

        // Falls back to the stored activity row's school organization.
        return await context.Set<Activity>().Where(e => e.Id == entry.Id).Select(e => e.School.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<Schedule>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // A loaded Activity with a loaded School answers without any call.
        if (entry.Activity?.School?.OrganizationId.NotEmpty() == true)
          return entry.Activity.School.OrganizationId;

        // With only ActivityId, the lookup moves to the Activity kind's resolver.
        if (entry.ActivityId.NotEmpty())
          return await EntityKind.Get<Activity>().GetOrganizationById(entry.ActivityId, context, token);

        // This fallback does not use the activity. It goes through the schedule's discipline and
        // its first course's group, track and school, like the mark fallback.
        return await context.Set<Schedule>().Where(e => e.Id == entry.Id).Select(e => e.Discipline.Courses.Select(c => c.Group.Track.School.OrganizationId).FirstOrDefault()).FirstOrDefaultAsync(token);
      })
      .Add<Assiduity>(PermissionScope.Organization, null, null, async (entry, context, token) =>
      {
        // Attendance records resolve like marks: through the schedule when ScheduleId is set.
        if (entry.ScheduleId.NotEmpty())
          return await EntityKind.Get<Schedule>().GetOrganizationById(entry.ScheduleId, context, token);

        // Otherwise the organization comes via Schedule → Discipline → first course → Group →
        // Track → School.
        return await context.Set<Assiduity>().Where(e => e.Id == entry.Id).Select(e => e.Schedule.Discipline.Courses.Select(c => c.Group.Track.School.OrganizationId).FirstOrDefault()).FirstOrDefaultAsync(token);
      })
      .Add<Invoice>(PermissionScope.Organization, v => v.Add<InvoiceLine>(PermissionScope.Organization, null, null, null, (entry, _, _) =>
          Task.FromResult((long?)entry.InvoiceId)), 
          null, async (entry, context, token) =>
      {
        // Invoice's nested builder adds InvoiceLine, whose parent is InvoiceId. For the invoice
        // itself, a loaded account book's organization wins first.
        if (entry.AccountBook?.OrganizationId.NotEmpty() == true)
          return entry.AccountBook.OrganizationId;

        // PaymentPlanId is checked before AccountBookId. So an invoice with both resolves through
        // the payment plan, and from there through its campaign or group.
        if (entry.PaymentPlanId.NotEmpty())
          return await EntityKind.Get<PaymentPlan>().GetOrganizationById(entry.PaymentPlanId, context, token);

        // Used only when no payment plan is linked.
        if (entry.AccountBookId.NotEmpty())
          return await EntityKind.Get<AccountBook>().GetOrganizationById(entry.AccountBookId, context, token);

        // The @ prefix only makes data a verbatim identifier; the query reads the stored invoice's
        // AccountBook.OrganizationId.
        var @data = await context.Set<Invoice>().Where(e => e.Id == entry.Id).Select(e => e.AccountBook.OrganizationId).FirstOrDefaultAsync(token);
        return @data;
      })
      .Add<GroupPaymentPlan>(PermissionScope.Organization, v => v
      .Add<PaymentPlan>(PermissionScope.None, null, null, async (entry, context, token) =>
      {
        // A payment plan is registered under GroupPaymentPlan with PermissionScope.None. Its
        // organization comes from its campaign when CampaignId is set.
        if (entry.CampaignId.NotEmpty())
          return await EntityKind.Get<Campaign>().GetOrganizationById(entry.CampaignId, context, token);
          
        // Without a campaign, the first GroupPaymentPlan row pointing at this plan supplies the
        // organization through its group's track and school. The next lambda returns that same
        // row's Id as the plan's parent.
        return await context.Set<GroupPaymentPlan>().Where(e => e.PaymentPlanId == entry.Id).Select(e => e.Group.Track.School.OrganizationId).FirstOrDefaultAsync(token);
      }, async (entry, context, token) =>
        await context.Set<GroupPaymentPlan>().Where(e => e.PaymentPlanId == entry.Id).Select(e => e.Id).FirstOrDefaultAsync(token)
      )
      .Add<PaymentPlanSubscription>(PermissionScope.None, null, null, async (entry, context, token) =>
      {
        // A subscription uses its loaded account book first. Its parent lambda finds the
        // GroupPaymentPlan row for the subscription's PaymentPlanId.
        if (entry.AccountBook?.OrganizationId.NotEmpty() == true)
          return entry.AccountBook.OrganizationId;

        // Otherwise reads the stored subscription's AccountBook.OrganizationId.
        return await context.Set<PaymentPlanSubscription>().Where(e => e.Id == entry.Id).Select(e => e.AccountBook.OrganizationId).FirstOrDefaultAsync(token);
      }, async (entry, context, token) =>
        await context.Set<GroupPaymentPlan>().Where(e => e.PaymentPlanId == entry.PaymentPlanId).Select(e => e.Id).FirstOrDefaultAsync(token))
      , null, async (entry, context, token) =>
      {
        // GroupId is preferred over every plan-based source. For example, GroupId 0 with
        // PaymentPlanId 9 skips this step and asks the PaymentPlan kind about plan 9.
        if (entry.GroupId.NotEmpty())
          return await EntityKind.Get<Group>().GetOrganizationById(entry.GroupId, context, token);

        // The plan resolver uses the plan's CampaignId, or else looks up GroupPaymentPlan rows for
        // the plan.
        if (entry.PaymentPlanId.NotEmpty())
          return await EntityKind.Get<PaymentPlan>().GetOrganizationById(entry.PaymentPlanId, context, token);

        // Reached only when both foreign keys are empty but a plan object is attached, so the
        // loaded navigation is tried.
        if (entry.PaymentPlan?.Campaign?.OrganizationId.NotEmpty() == true)
          return entry.PaymentPlan.Campaign.OrganizationId;

        // A loaded plan without a loaded campaign still has its CampaignId, so the campaign's
        // organization is queried directly.
        if (entry.PaymentPlan != null && entry.PaymentPlan.CampaignId.NotEmpty())
          return await context.Set<Campaign>().Where(e => e.Id == entry.PaymentPlan.CampaignId).Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
          
        // The last fallback goes through the stored row's PaymentPlan.Campaign, not through its
        // group.
        return await context.Set<GroupPaymentPlan>().Where(e => e.Id == entry.Id).Select(e => e.PaymentPlan.Campaign.OrganizationId).FirstOrDefaultAsync(token);
      })
      .Add<Examination>(PermissionScope.None)
      .Add<GroupActivity>(PermissionScope.None)
      // An education system belongs to its school's organization; one with no school, like a grade scale,
      // resolves to none and is granted by the root organization.
      .Add<EducationSystem>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        entry.SchoolId.NotEmpty() ? await EntityKind.Get<School>().GetOrganizationById(entry.SchoolId, context, token)
          : await context.Set<EducationSystem>().Where(e => e.Id == entry.Id).Select(e => (long?)e.School.OrganizationId).FirstOrDefaultAsync(token))
      .Add<GradeScale>(PermissionScope.Organization, null, null, (_, _, _) => Task.FromResult<long?>(null))
      // Granted with the organization, like enrollments: an admission belongs to the
      // organization of the group it applies to.
      .Add<Admission>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        entry.GroupId.NotEmpty()
          ? await EntityKind.Get<Group>().GetOrganizationById(entry.GroupId, context, token)
          : await context.Set<Admission>().Where(v => v.Id == entry.Id).Select(v => (long?)v.Group.Track.School.OrganizationId).FirstOrDefaultAsync(token))
      .Add<EntranceRule>(PermissionScope.Organization, null, null, async (entry, context, token) => entry.GroupId.NotEmpty() ? await EntityKind.Get<Group>().GetOrganizationById(entry.GroupId, context, token) : await context.Set<EntranceRule>().Where(v => v.Id == entry.Id).Select(v => (long?)v.Group.Track.School.OrganizationId).FirstOrDefaultAsync(token))
      .Add<Submission>(PermissionScope.Organization, null, null, async (entry, context, token) => entry.AdmissionId.NotEmpty() ? await EntityKind.Get<Admission>().GetOrganizationById(entry.AdmissionId, context, token) : await context.Set<Submission>().Where(v => v.Id == entry.Id).Select(v => (long?)v.Admission.Group.Track.School.OrganizationId).FirstOrDefaultAsync(token))
      .Add<Availability>(PermissionScope.None)
      // A holiday (date span, api/date_span) belongs to the organization it names.
      .Add<galneTra.Platform.Models.Calendar.DateSpan>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        entry.OrganizationId.NotEmpty() ? entry.OrganizationId
          : await context.Set<galneTra.Platform.Models.Calendar.DateSpan>().Where(e => e.Id == entry.Id).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token))
      // Granted with the organization (Administrator grants the Organization scope): a paycheck
      // or a salary belongs to the organization of its staff member.
      .Add<Paycheck>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        await context.Set<galneTra.Platform.Models.Hr.Staff>().Where(e => e.Id == entry.StaffId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token))
      .Add<Salary>(PermissionScope.Organization, null, null, async (entry, context, token) =>
        await context.Set<galneTra.Platform.Models.Hr.Staff>().Where(e => e.Id == entry.StaffId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token));
    })
    {
    }

    // Builds the list of spaces for an account from the schools whose organization employs it.
    public override async Task<SpaceDefinition[]> Organizations(long? organizationId, long? accountId, DbContext dbContext, CancellationToken token)
    {
      // A staff link counts when it needs no approval or when its approval operation reached the
      // Completed state. Only the names and ids needed for the spaces are projected.
      var organizations = await dbContext.Set<School>().Where(e => e.Organization.Staffs.Any(a => a.AccountId == accountId && ( a.ApprovalId == null || a.Approval.Operation.State == Platform.Standard.Models.Processing.ActionState.Completed)))
                                                           .Select(e => new 
                                                           {
                                                             Name = e.Organization.Name,
                                                             Description = e.Organization.Description,
                                                             Id = e.Id,
                                                             OrganizationId = e.OrganizationId
                                                           }).ToArrayAsync(token);

      // Each matching school becomes one space, tagged with the School kind and the school's Id.
      // An organization with two such schools therefore appears twice.
      return organizations.Select(e => new SpaceDefinition(e.Name, e.Description, e.OrganizationId, EntityKind.Of<School>(), e.Id)).ToArray();
    }

    public override void ConfigureServices(IServiceCollection services)
    {
      // Services are scoped, so one instance is made per dependency-injection scope. AutoMapper
      // scans the assembly that holds the Groups ModelMapper for profiles, and
      // EducationSystemMigrator is registered as a DataMigrator.
      services.AddAcademicsFakes()
              .AddExports()
              .AddExportSettings()              
              .AddAutoMapper(_ => { }, typeof(galneTra.Academics.Models.Groups.ModelMapper).Assembly)
              .AddScoped<DataMigrator, EducationSystemMigrator>()
              .AddScoped<HrService>()
              .AddScoped<galneTra.Academics.Payroll.PayrollService>()
              .AddScoped<IAccountBookService,AccountBookService>()              
              .AddScoped<FinanceService>()
              .AddScoped<AcademicService>()
              .AddScoped<IGradingService, GradingService>()              
              .AddScoped<SchedulesService>()
              .AddScoped<TimetablePlanner>()
              .AddScoped<galneTra.Platform.Models.Security.Authorization.Definition.IIdGenerator, galneTra.Academics.Dashboards.IdGenerator>()
              ;
    }
  }
}
