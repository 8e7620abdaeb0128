/*
 * Declares operations on membership groups: creating and looking groups up, checking and changing
 * which accounts belong to them, nesting groups as subgroups, and listing or counting members.
 * Membership checks return flags, changes return IActionResult, and listings come back as async
 * streams or as a query.
 */
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.ViewModels.Security.Memberships.Forms;
using Microsoft.AspNetCore.Mvc;
using System.Linq.Expressions;

namespace galneTra.Security.Standard;
public interface IMembershipService
{
	Task<Membership?> Create(MembershipCreateForm form, CancellationToken token);
	Task<Membership?> Get(long? membershipId, CancellationToken token);

	Task<Membership?> Get(Membership membership, CancellationToken token);

	/// <summary>
	/// The filter type is generic but must derive from SearchFilter, so callers can pass their own
	/// filter subclasses.
	/// </summary>
	Task<Membership?> Get<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;

	Task<bool> Has(MembershipContext context, CancellationToken token);

	/// <summary>
	/// The check is scoped by organization, entity kind, entity id and an optional action, rather
	/// than by membership id alone.
	/// </summary>
	Task<bool> IsMember(long? accountId, long? organizationId, EntityKind entity, long? entityId, EntityAction? action, CancellationToken token);

	Task<bool> IsMember(long? accountId, long? membershipId, CancellationToken token);

	Task<bool> IsMember(long? membershipId, CancellationToken token);

	Task<bool> IsMember(MembershipCreateForm form, CancellationToken token);

	Task<bool> IsSubGroup(long? membershipId, long? subMembershipId, CancellationToken token);

	Task<long?> GetOrganization(long? membershipId, CancellationToken token);

	Task<IActionResult> EnsureIsMember(MembershipCreateForm membership, CancellationToken token);

	Task<IActionResult> EnsureIsMember(long? membershipId, CancellationToken token);

	/// <summary>
	/// Two overloads add either many accounts in one call or a single account.
	/// </summary>
	Task<IActionResult> Add(long? membershipId, long[] accountIds, CancellationToken token);

	Task<IActionResult> Add(long? membershipId, long? accountId, CancellationToken token);

	Task<IActionResult> AddSubGroup(long? membershipId, long? subMembershipId, CancellationToken token);

	Task<IActionResult> AddSubGroups(long? membershipId, long[] subMembershipsId, CancellationToken token);

	Task<IActionResult> RemoveSubGroup(long? membershipId, long? subMembershipId, CancellationToken token);

	Task<IActionResult> RemoveSubGroups(long? membershipId, long[] subMembershipsId, CancellationToken token);

	Task<IActionResult> Add(long? membershipId, MembershipCreateForm form, CancellationToken token);
	Task<IActionResult> Remove(long? membershipId, long? accountId, CancellationToken token);
	/// <summary>
	/// Returns an IQueryable, which callers can compose further before it runs. The overload below
	/// instead streams ids that have already been fetched.
	/// </summary>
	IQueryable<long> Groups(MembershipContext context);

	IAsyncEnumerable<long> Groups(long? membershipId, CancellationToken token);
	/// <summary>
	/// The flag chooses whether members of nested subgroups are included. Count takes the same
	/// flag, so the two can be kept consistent.
	/// </summary>
	IAsyncEnumerable<long> Members(long? membershipId, bool includeSubGroups, CancellationToken token);
	Task<int> Count(long? membershipId, bool includeSubGroups, CancellationToken token);

	Task<IActionResult> Delete(long? membershipId, CancellationToken token);

	/// <summary>
	/// TEntity must implement IHaveMembership&lt;long?&gt;, which ties the lookup to entities that
	/// carry a membership.
	/// </summary>
	Task<long?> MembershipId<TEntity>(long? entityId, CancellationToken token)
		where TEntity : IHaveMembership<long?>;

	/// <summary>
	/// The token defaults, so callers may omit it. A HashSet holds each membership id at most once.
	/// </summary>
	Task<HashSet<long>> AccountMemberships(long accountId, CancellationToken token = default);
}
