/*
 * Registers the organization space as a tree of entity kinds: organizations with their profiles,
 * settings and headers, plus files, staff, teams, memberships, chats, delivery batches, account
 * books and payments. Each kind can carry async delegates that take an entry and a DbContext and
 * return the organization id the entry belongs to, the id of the entry it sits under, and, for
 * some kinds, a membership id or a display name. Many delegates use what the entry already carries
 * and query the store only when that is empty. Several hand off to another kind's resolver through
 * EntityKind.Get(...).GetOrganizationById, so Message resolves through Chat, Chat through the kind
 * named by its membership, and Team through Membership or its parent Team. Organizations lists the
 * organizations around a requested one where an account holds approved staff rows, falling back to
 * all such organizations, as SpaceDefinition entries keyed by the staff id.
 */
using galneTra.Communication.Standard.Models;
using galneTra.Platform.Extensions;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Models.Finance.Payments;
using galneTra.Platform.Models.Finance.Settings;
using galneTra.Platform.Models.Geo.Zones;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Approvals;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Shared.Rules;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.FileSystems;
using galneTra.Platform.Standard.Modularity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EmptyExtensions = galneTra.Platform.Standard.Extensions.EmptyExtensions;
using PermissionScope = galneTra.Platform.Standard.Models.Security.Definition.PermissionScope;

namespace galneTra.Platform.Organizations
{
    /// <summary>
    /// The display name is the OrganizationSpace entry of the Standard.Lang resources.
    /// </summary>
    [Display(Name = "OrganizationSpace", ResourceType = typeof(Standard.Lang))]
    public class OrganizationModule : AppModule<OrganizationModule>
    {
        /// <summary>
        /// Each Add call takes a scope, the nested kinds (built with the same argument order), one
        /// more argument, then delegates; the first delegate returns an organization id and, for
        /// nested kinds, the next returns the id of the entry above (BatchId, ChatId, SourceId,
        /// AccountBookId). For Organization itself, an entry whose Id is empty resolves to its
        /// ParentId, otherwise to its own Id.
        /// </summary>
        public OrganizationModule() : base(static builder =>
            builder
                    .Add<Organization>(scope: PermissionScope.Both, children: static v =>
                        v.Add<LegalProfile>(
                        scope: PermissionScope.Any,
                        null, null,
                        static async (entry, context, token) =>
                        {
                            // A legal profile belongs to the organization that points at it
                            // through LegalProfileId; FirstOrDefaultAsync yields the default value
                            // when no organization does.
                            return await context.Set<Organization>().Where(o => o.LegalProfileId == entry.Id)
                            .Select(e => e.Id).FirstOrDefaultAsync(token);
                        },
                        static async (entry, context, token) =>
                        {
                            // The profile is nested under Organization, so the id of the entry
                            // above it is that same organization's id, found by the same query.
                            return await context.Set<Organization>().Where(o => o.LegalProfileId == entry.Id)
                            .Select(e => e.Id).FirstOrDefaultAsync(token);
                        },
                        null, null, null
                         ).Add<OrganizationSetting>(
                         scope: PermissionScope.Any,
                         null, null,
                         static async (entry, context, token) =>
                         {
                             // A setting is found through the organization whose Setting
                             // navigation has this id; the next delegate repeats the query because
                             // the organization is also the entry above it.
                             return await context.Set<Organization>().Where(o => o.Setting.Id == entry.Id)
                             .Select(e => e.Id).FirstOrDefaultAsync(token);
                         },
                         static async (entry, context, token) =>
                         {
                             return await context.Set<Organization>().Where(o => o.Setting.Id == entry.Id)
                             .Select(e => e.Id).FirstOrDefaultAsync(token);
                         },
                         null, null, null)
                         .Add<DocumentHeader>(
                         scope: PermissionScope.Any,
                         null, null,
                         static async (entry, context, token) =>
                         {
                             // A document header is reached two steps away, through the
                             // organization's Setting.DocumentHeaderId.
                             return await context.Set<Organization>().Where(o => o.Setting.DocumentHeaderId == entry.Id)
                             .Select(e => e.Id).FirstOrDefaultAsync(token);
                         },
                         static async (entry, context, token) =>
                         {
                             // Same lookup as above, since the header's enclosing entry is that
                             // organization.
                             return await context.Set<Organization>().Where(o => o.Setting.DocumentHeaderId == entry.Id)
                             .Select(e => e.Id).FirstOrDefaultAsync(token);
                         },
                         null, null, null),
                        null,
                        static (entry, _, _) => Task.FromResult((entry.Id.IsEmpty() ? entry.ParentId : entry.Id)),
                        null, null, null,
                        static async (entry, context, token) =>
                        {
                            // An entry that already carries its membership id is answered without
                            // a query; otherwise the membership is read from the stored
                            // organization with the same id.
                            if (entry.MembershipId.HasValue)
                                return entry.MembershipId!.Value;

                            return await context.Set<Organization>().Where(o => o.Id == entry.Id)
                                .Select(o => o.MembershipId).FirstOrDefaultAsync(token);
                        }
                    )
                    .Add<Program>()

                    .Add<AuditTrail>(scope: PermissionScope.Both)

                    .Add<FileEntry>(
                        scope: PermissionScope.Both, children: null, null,
                        static async (entry, context, token) =>
                        {
                            // The organization whose folder is this entry (a folder) or holds it (a
                            // file). Asked by id, the entry carries only its id, so its type and
                            // parent are read from the database.
                            var folderId = await context.Set<FileEntry>().Where(e => e.Id == entry.Id)
                                .Select(e => e.Type == Standard.Models.Shared.Enums.FileFormat.Folder ? e.Id : e.ParentId)
                                .FirstOrDefaultAsync(token);

                            // A file of a staff member's or a student's account folder belongs to
                            // their organization.
                            return await context.Set<Organization>()
                                .Where(o => folderId != null && o.FolderId == folderId)
                                .Select(o => (long?)o.Id)
                                .FirstOrDefaultAsync(token)
                                ?? await context.Set<Staff>().Where(v => folderId != null && v.Account.FolderId == folderId)
                                .Select(v => (long?)v.OrganizationId).FirstOrDefaultAsync(token)
                                ?? await context.Set<galneTra.Academics.Models.Schools.Student>().Where(v => folderId != null && v.Account!.FolderId == folderId)
                                .Select(v => (long?)v.School!.OrganizationId).FirstOrDefaultAsync(token);
                        },
                        static (entry, _, _) => Task.FromResult(entry.ParentId),
                        null, null, null)
                    .Add<Zone>()
                    .Add<DeliveryBatch>(
                    scope: PermissionScope.Any,
                    children: static v => v.Add<DeliveryItem>(
                    scope: PermissionScope.Any,
                    null, null, null, static (entry, _, _) => Task.FromResult(entry.BatchId), null, null, null),
                        null,
                        static async (entry, context, token) =>
                    {
                        // A batch is tied to an organization only through its staff member; with
                        // no StaffId there is nothing to follow, so null is returned.
                        if (entry.StaffId.NotEmpty())
                        {
                            return await context.Set<Staff>()
                                .Where(v => v.Id == entry.StaffId)
                                .Select(v => v.OrganizationId)
                                .FirstOrDefaultAsync(token);
                        }

                        return null;
                    },
                        null, null, null, null)
                    .Add<Permission>(scope: PermissionScope.Both)

                    .Add<Membership>(scope: default, null, null,
                        static async (entry, context, token) =>
                        {
                            // An empty id cannot match any team or permission, so both lookups are
                            // skipped.
                            if (entry.Id.IsEmpty())
                                return null;

                            // First source: a team that uses this membership; the value held is
                            // that team's OrganizationId.
                            var membershipId = await context.Set<Team>()
                                .Where(v => v.MembershipId == entry.Id)
                                .Select(v => v.OrganizationId).FirstOrDefaultAsync(token);

                            if (membershipId.NotEmpty())
                                return membershipId;

                            // Second source: a permission granted to this membership or to one
                            // nested up to three SubGroups levels below the permission's
                            // membership. For example, an entry that is a sub-group of a sub-group
                            // of the permission's membership still matches, while a fourth level
                            // down does not. The permission's GrantorId is then taken as a
                            // membership id.
                            var organizationMembershipId = await context.Set<Permission>()
                                .Where(a => a.MembershipId == entry.Id || a.Membership.SubGroups.Any(b => b.Id == entry.Id || b.SubGroups.Any(c => c.Id == entry.Id || c.SubGroups.Any(d => d.Id == entry.Id))))
                                .Select(v => v.GrantorId)
                                .FirstOrDefaultAsync(token);

                            if (organizationMembershipId.NotEmpty())
                            {
                                // The grantor is turned into an organization by finding the
                                // organization whose own MembershipId equals it.
                                var organizationId = await context.Set<Organization>().Where(o => o.MembershipId == organizationMembershipId)
                                    .Select(o => (long?)o.Id).FirstOrDefaultAsync(token);

                                if (organizationId.NotEmpty())
                                    return organizationId;
                            }


                            // Neither a team nor a permission led to an organization.
                            return null;
                        },
                        null, null, null, null
                    ).Add<Staff>(
                    scope: PermissionScope.Both,
                    children: static v => v.Add<Models.Hr.JobPosition>(),
                       null,
                    // A staff member known by its id alone (OrganizationId 0) is read from the store.
                    static async (entry, context, token) => entry.OrganizationId != 0 ? entry.OrganizationId
                        : await context.Set<Staff>().Where(v => v.Id == entry.Id).Select(v => (long?)v.OrganizationId).FirstOrDefaultAsync(token),
                     null, null,
                    static async (entry, context, token) =>
                    {
                        // A loaded Account gives the name directly. Otherwise the store is read,
                        // and when the staff member has no account yet the name comes from
                        // PreRegistration. The second element of the tuple is null on both paths.
                        return entry.Account is not null
                    ? ($"{entry.Account.FirstName} {entry.Account.LastName}", null)
                    : (await context.Set<Staff>().Where(v => v.Id == entry.Id)
                            .Select(v => v.Account != null ? v.Account.FirstName + " " + v.Account.LastName : v.PreRegistration.FirstName + " " + v.PreRegistration.LastName)
                            .FirstOrDefaultAsync(token), null);
                    },
                    null)
                    .Add<Team>(
                    scope: PermissionScope.Both,
                    null, null,
                    static async (entry, context, token) =>
                    {

                        // Order of preference: the team's own OrganizationId, then its
                        // membership's organization, then its parent team's organization.
                        if (entry.OrganizationId.NotEmpty())
                            return entry.OrganizationId;

                        if (entry.MembershipId.NotEmpty())
                        {
                            // Resolution is handed to the Membership kind's resolver, keyed by the
                            // membership id alone.
                            var membershipEntity = EntityKind.Get(nameof(Membership));
                            return await membershipEntity.GetOrganizationById(entry.MembershipId, context, token);
                        }

                        if (entry.ParentId.NotEmpty())
                        {
                            // The parent team goes through this same delegate, so a sub-team
                            // without either of the first two ids climbs the team chain one level
                            // per call until some ancestor answers.
                            var teamEntity = EntityKind.Get(nameof(Team));
                            return await teamEntity.GetOrganizationById(entry.ParentId, context, token);
                        }

                        // A team with none of the three ids has no organization.
                        return null;
                    },
                    null, null, null, null)
                    .Add<Chat>(scope: PermissionScope.Both,
                        children: static v => v.Add<Message>(
                            scope: PermissionScope.Any,
                            null, null,
                            static (entry, context, token) =>
                            {
                                // A message has no organization of its own here; it takes its
                                // chat's organization through the Chat resolver.
                                var chatEntity = EntityKind.Get(nameof(Chat));
                                return chatEntity.GetOrganizationById(entry.ChatId, context, token);
                            },
                            static (entry, _, _) => Task.FromResult(new long?(entry.ChatId)),
                            null, null, null),
                            null,
                            static async (entry, context, token) =>
                            {
                                // MembershipId 0 means the entry holds only its id, so the chat's
                                // membership id is read from the store.
                                var membershipId = entry.MembershipId != 0
                                    ? entry.MembershipId
                                    : await context.Set<Chat>().Where(v => v.Id == entry.Id)
                                        .Select(v => v.MembershipId).FirstOrDefaultAsync(token);

                                // A membership records the entity that owns it as a kind name
                                // (Entity) and an id (EntityId).
                                var membership = await context.Set<Membership>().Where(v => v.Id == membershipId)
                                    .Select(x => new { x.Entity, x.EntityId }).FirstOrDefaultAsync(token);

                                // No membership row means no owner to follow.
                                if (membership is null)
                                    return null;

                                // The owner is loaded by kind name and id to check that it exists
                                // before its kind's resolver is asked.
                                var owner = await Extensions.QueryableExtensions.FirstOrDefaultAsync(context, membership.Entity, membership.EntityId, token);

                                if (owner is null)
                                    return null;

                                // The owner's kind decides how the organization is found; for
                                // example, if Entity names Team, the Team resolver above runs with
                                // the owner's id.
                                return await EntityKind.Get(membership.Entity).GetOrganizationById(membership.EntityId, context, token);
                            },
                            null, null, null, null)
                    .Add<RuleSetting>(
                        scope: PermissionScope.Any,
                        null, null,
                        static async (entry, context, token) =>
                        {
                            // A rule setting carries its organization id, so no query is needed.
                            return entry.OrganizationId;
                        },
                        null, null, null, null)
                    .Add<AccountBook>(scope: PermissionScope.Any,
                    children: static v => v.Add<PaymentTransfer>(
                        scope: default,
                        null, null,
                        static async (entry, context, token) =>
                        {
                            // A loaded Source account book is used when it carries an
                            // organization; otherwise the transfer's source is read from the
                            // store.
                            if (entry.Source is not null && entry.Source.OrganizationId.NotEmpty())
                                return entry.Source.OrganizationId;

                            // The entry is matched by its own Id, so this path needs a stored
                            // transfer.
                            return await context.Set<PaymentTransfer>().Where(e => e.Id == entry.Id)
                                .Select(e => e.Source.OrganizationId).FirstOrDefaultAsync(token);
                        },
                        static async (entry, _, _) => await Task.FromResult(entry.SourceId),
                           null, null, null)
                    .Add<Payment>(
                        scope: default,
                        null, null,
                        static async (entry, context, token) =>
                        {
                            // A payment's organization always comes from the store through its
                            // account book, whatever the entry holds.
                            return await context.Set<Payment>().Where(e => e.Id == entry.Id)
                            .Select(e => e.AccountBook.OrganizationId).FirstOrDefaultAsync(token);
                        },
                        static async (entry, context, token) =>
                        {
                            // The payment sits under an account book: taken directly, else through
                            // its invoice's account book, else null.
                            if (entry.AccountBookId.NotEmpty())
                                return entry.AccountBookId;

                            if (entry.InvoiceId.NotEmpty())
                            {
                                return await context.Set<Invoice>().Where(e => e.Id == entry.InvoiceId)
                                .Select(e => e.AccountBookId).FirstOrDefaultAsync(token);
                            }

                            return null;
                        },
                           null, null, null)
                    .Add<BankAccount>(scope: PermissionScope.Any,
                    null, null,
                    static async (entry, context, token) =>
                    {
                        // A bank account belongs to the organization of the account book that
                        // references it through BankId.
                        return await context.Set<AccountBook>().Where(o => o.BankId == entry.Id)
                            .Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
                    },
                    static async (entry, context, token) =>
                    {
                        // Same query as the delegate before it.
                        return await context.Set<AccountBook>().Where(o => o.BankId == entry.Id)
                            .Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
                    },
                    null, null, null),
                    null,
                    static async (entry, context, token) =>
                    {
                        // Account books that already carry an OrganizationId need no query;
                        // otherwise the stored row with the same id is read.
                        if (entry.OrganizationId.NotEmpty())
                            return entry.OrganizationId;

                        return await context.Set<AccountBook>().Where(e => e.Id == entry.Id)
                            .Select(e => e.OrganizationId).FirstOrDefaultAsync(token);
                    },
                    null, null, null, null)
            )
        { }

        /// <summary>
        /// A staff row counts only when it has no approval or its approval's operation is Approved.
        /// An organization is included when it is the requested one and the account is staff there,
        /// or when it is a child of the requested one and the account is staff of that parent. It
        /// is also included when it is the parent of the requested one and the account is staff of
        /// it, or when organizationId is null and the account is staff of it.
        /// </summary>
        public override async Task<SpaceDefinition[]> Organizations(long? organizationId, long? accountId, DbContext dbContext, CancellationToken token)
        {
            // StaffId is the account's approved staff row in that organization; for a child
            // matched through its parent's staff it is the default value when the account has no
            // such row in the child itself.
            var organizationSpaces = await dbContext.Set<Organization>()
                .Where(e => e.Id == organizationId && e.Staffs!.Any(a =>
                                            a.AccountId == accountId && (a.ApprovalId == null
                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved))
                                            || (e.ParentId == organizationId && e.Parent!.Staffs!.Any(a =>
                                            a.AccountId == accountId && (a.ApprovalId == null
                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved)))
                                            || e.Children!.Any(v => v.Id == organizationId && e.Staffs!.Any(a =>
                                            a.AccountId == accountId && (a.ApprovalId == null
                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved)))
                                            || (organizationId == null && e.Staffs!.Any(a =>
                                            a.AccountId == accountId && (a.ApprovalId == null
                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved)))).Select(e => new
                                              {
                                                  e.Id,
                                                  e.Name,
                                                  e.Description,
                                                  StaffId = e.Staffs!.Where(a =>
                                                              a.AccountId == accountId && (a.ApprovalId == null
                                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved)).Select(a => a.Id).FirstOrDefault()
                                              })
                .ToHashSetAsync(token);

            // When nothing matched, for example when organizationId names an organization the
            // account cannot reach, the result falls back to every organization where the account
            // holds an approved staff row, ordered by name. The reassignment compiles because both
            // projections have the same anonymous type.
            if (organizationSpaces.Count is 0)
                organizationSpaces = await dbContext.Set<Organization>()
                .Where(e => e.Staffs!.Any(a =>
                                            a.AccountId == accountId && (a.ApprovalId == null
                                              || a.Approval!.Operation!.State == Standard.Models.Processing.ActionState.Approved)))
                .OrderBy(e => e.Name).Select(e => new
                {
                    e.Id,
                    e.Name,
                    e.Description,
                    StaffId = e.Staffs!.Where(a => a.AccountId == accountId).Select(a => a.Id).FirstOrDefault()
                })
                .ToHashSetAsync(token);

            // Each space is tagged with the Staff kind and the matching staff id, so it points at
            // the account's staff row in that organization.
            return organizationSpaces.Select(e => new SpaceDefinition(e.Name, e.Description, e.Id, EntityKind.Of<Staff>(), e.StaffId)).ToArray();
        }
        /// <summary>
        /// Adds no services beyond those the base module registers.
        /// </summary>
        public override void ConfigureServices(IServiceCollection services)
        {
            base.ConfigureServices(services);
        }
    }
}
