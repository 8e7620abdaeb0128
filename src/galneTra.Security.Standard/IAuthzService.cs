/*
 * Declares the permission contract, covering permission listings, grants, workspace lookups and
 * checks on an organization, an entity kind or a single entity. The checks come in three shapes:
 * some return a bool, some return a plain Task and some return an IActionResult. Many overloads
 * are default members that forward to a fuller overload, passing null for the organization or the
 * entity id. An implementation therefore only has to supply the abstract overloads those defaults
 * forward to.
 */
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Modularity;
using galneTra.Platform.ViewModels.Security;
using Microsoft.AspNetCore.Mvc;
namespace galneTra.Security.Standard;
/// <summary>
/// Contract for checking and granting permissions by organization, entity kind, entity id and
/// action.
/// </summary>
public interface IAuthzService
{
	Task<Permission> Create(MembershipContext context, CancellationToken token);

	/// <summary>
	/// Derives a pair of a long and an EntityKind from a search filter; the constraint admits only
	/// SearchFilter and its subtypes.
	/// </summary>
	Task<(long, EntityKind)> Get<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;

	IEnumerable<Permission> Permissions();

	IEnumerable<Permission> Permissions(EntityKind space);

	/// <summary>
	/// The action and the entity id default to null, so callers can filter by organization and kind
	/// alone.
	/// </summary>
	IAsyncEnumerable<Permission> Permissions(long? organizationId, EntityKind entity, EntityAction? entityAction = null, long? entityId = null, CancellationToken token = default);

	/// <summary>
	/// The organization id is not nullable here, so a call with a single long argument binds to
	/// this overload rather than the one above, which also needs an entity kind.
	/// </summary>
	IAsyncEnumerable<Permission> Permissions(long organizationId, CancellationToken token = default);

	/// <summary>
	/// Unlike the streaming overloads, this one returns a list built in full before the task
	/// completes.
	/// </summary>
	Task<List<Permission>> Permissions(SearchFilter queryFilter, CancellationToken token);

	IAsyncEnumerable<long> Accounts(long? organizationId, EntityKind entityKind, EntityAction entityAction, CancellationToken token);

	IEnumerable<AppModule> Apps();

	Task<OrganizationSpace> Workspace(long? accountId, long? organizationId, CancellationToken token);

	/// <summary>
	/// Same as the overload above but with no account id, leaving the implementation to supply the
	/// account.
	/// </summary>
	Task<OrganizationSpace> Workspace(long? organizationId, CancellationToken token);

	Task<IActionResult> Reset(long organizationId, CancellationToken token);

	Task<IActionResult> Grant(MembershipContext context, CancellationToken token);

	/// <summary>
	/// Unlike the entity-kind Grant below, this root-entity Grant names an action and no target
	/// kind or id.
	/// </summary>
	Task<IActionResult> Grant(IRootEntity entity, long? accountId, EntityAction action, CancellationToken token);

	Task<IActionResult> Grant(IEnumerable<MembershipContext> permissions, CancellationToken token);

	Task<IActionResult> Grant(long? teamId, long? accountId, CancellationToken token);

	Task<IActionResult> Grant(IRootEntity entry, EntityKind entity, long? entityId, CancellationToken token);

	Task<IActionResult> Administrator(long accountId, long? organizationId, CancellationToken token);

	/// <summary>
	/// The entity kind and the entity id default to null, so callers may omit them.
	/// </summary>
	IAsyncEnumerable<Permission> AccountPermissions(long accountId, long? organizationId, EntityKind entity = null, long? entityId = null, CancellationToken token = default);

	/// <summary>
	/// Takes a grantee id instead of the non-nullable account id used by AccountPermissions.
	/// </summary>
	IAsyncEnumerable<Permission> OrganizationPermissions(long? organizationId, long? granteeId, EntityKind entity = null, long? entityId = null, CancellationToken token = default);

	Task<bool> Has(MembershipContext context, CancellationToken token);

	/// <summary>
	/// Unlike Has&lt;T&gt;, the account id is required here and cannot be null.
	/// </summary>
	Task<bool> Has<TSearchFilter>(long accountId, TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;

	/// <summary>
	/// Shorthand for the check across the whole entity type, passing no entity id.
	/// </summary>
	Task<bool> Has<T>(long? organizationId, EntityAction entityAction, CancellationToken token)
		=> Has<T>(organizationId, null, entityAction, token);

	Task<bool> Has(IRootEntity entity, EntityAction entityAction, CancellationToken token);

	/// <summary>
	/// The shorthand Has&lt;T&gt; above forwards here with a null entity id, so implementing this
	/// also covers it.
	/// </summary>
	Task<bool> Has<T>(long? organizationId, long? entityId, EntityAction entityAction, CancellationToken token);

	Task<long[]> Ids<T>(MembershipContext context, CancellationToken token);

	Task<long[]> ReadIds<T>(MembershipContext context, CancellationToken token);

	Task<bool> CanWrite<T>(long? organizationId, long? entityId, CancellationToken token);

	/// <summary>
	/// A null organization is passed through, leaving its resolution to the implementation.
	/// </summary>
	Task<bool> CanWrite<T>(long? entityId, CancellationToken token)
		=> CanWrite<T>(null, entityId, token);

	/// <summary>
	/// Passes null for both the organization and the entity id, reaching the same target as the
	/// entity-id shorthand.
	/// </summary>
	Task<bool> CanWrite<T>(CancellationToken token)
	   => CanWrite<T>(null, null, token);

	/// <summary>
	/// Write and read checks on a root entity reduce to Has with the matching action, so
	/// implementing Has covers them.
	/// </summary>
	Task<bool> CanWrite(IRootEntity entity, CancellationToken token)
		=> Has(entity, EntityAction.Write, token);

	Task<bool> CanWrite<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;


	/// <summary>
	/// There is no kind-only shorthand for CanWrite, unlike CanRead, so callers must pass the
	/// entity id, even if it is null.
	/// </summary>
	Task<bool> CanWrite(long? organizationId, EntityKind entityKind, long? entityId, CancellationToken token);

	Task<bool> CanRead(IRootEntity entity, CancellationToken token)
		=> Has(entity, EntityAction.Read, token);

	/// <summary>
	/// Target of both generic CanRead shorthands below, which pass null for the missing
	/// organization or entity id.
	/// </summary>
	Task<bool> CanRead<T>(long? organizationId, long? entityId, CancellationToken token);

	Task<bool> CanRead<T>(long? entityId, CancellationToken token)
		=> CanRead<T>(null, entityId, token);

	Task<bool> CanRead<T>(CancellationToken token)
		=> CanRead<T>(null, null, token);

	Task<bool> CanRead<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;

	/// <summary>
	/// Forwards with a null entity id, reaching the entity-id CanRead overload below.
	/// </summary>
	Task<bool> CanRead(long? organizationId, EntityKind entityKind, CancellationToken token)
		=> CanRead(organizationId, entityKind, null, token);

	Task<bool> CanRead(long? organizationId, EntityKind entityKind, long? entityId, CancellationToken token);

	/// <summary>
	/// Unlike Has and CanRead, the Ensure methods return no boolean; those returning plain Task
	/// report a denial only by faulting the task.
	/// </summary>
	Task Ensure(long? organizationId, EntityKind entity, long? entityId, EntityAction action, CancellationToken token);

	/// <summary>
	/// Takes no organization and has no default body, so the implementation decides which
	/// organization applies.
	/// </summary>
	Task Ensure(EntityKind entity, long? entityId, EntityAction action, CancellationToken token);

	/// <summary>
	/// This overload returns an IActionResult instead, so callers must inspect the result rather
	/// than rely on a fault.
	/// </summary>
	Task<IActionResult> Ensure(long accountId, long? organizationId, EntityKind entity, long? entityId, EntityAction action, CancellationToken token);

	/// <summary>
	/// Unlike EnsureCanWrite and EnsureCanRead on a root entity, which return a plain Task, this
	/// overload returns an IActionResult.
	/// </summary>
	Task<IActionResult> Ensure(IRootEntity entity, EntityAction entityAction, CancellationToken token);

	Task<IActionResult> Ensure<TSearchFilter>(TSearchFilter queryFilter, CancellationToken token)
		where TSearchFilter : SearchFilter;

	/// <summary>
	/// Target of the organization-and-action shorthand below.
	/// </summary>
	Task Ensure<T>(long? organizationId, long? entityId, EntityAction entityAction, CancellationToken token);

	Task Ensure<T>(long? organizationId, EntityAction entityAction, CancellationToken token)
		=> Ensure<T>(organizationId, null, entityAction, token);

	Task EnsureCanWrite(long? organizationId, EntityKind entity, long? entityId, CancellationToken token);

	/// <summary>
	/// Target of both generic EnsureCanWrite shorthands below, which pass null for the omitted
	/// values.
	/// </summary>
	Task EnsureCanWrite<T>(long? organizationId, long? entityId, CancellationToken token);

	Task EnsureCanWrite<T>(long? entityId, CancellationToken token)
		=> EnsureCanWrite<T>(null, entityId, token);

	Task EnsureCanWrite<T>(CancellationToken token)
		=> EnsureCanWrite<T>(null, null, token);

	Task EnsureCanWrite(IRootEntity entity, CancellationToken token);

	Task EnsureCanRead(long? organizationId, EntityKind entity, long? entityId, CancellationToken token);

	Task EnsureCanRead<T>(long? organizationId, long? entityId, CancellationToken token);

	/// <summary>
	/// Unlike CanRead&lt;T&gt; with an entity id, this overload has no default body, so every
	/// implementation must supply it.
	/// </summary>
	Task EnsureCanRead<T>(long? entityId, CancellationToken token);

	Task EnsureCanRead(long? organizationId, EntityKind entity, CancellationToken token)
		=> EnsureCanRead(organizationId, entity, null, token);

	/// <summary>
	/// Calls the id-only overload with a null id, not the organization overload.
	/// </summary>
	Task EnsureCanRead<T>(CancellationToken token)
		=> EnsureCanRead<T>(null, token);

	/// <summary>
	/// Unlike CanRead on a root entity, this check has no default forwarding to an action-based
	/// overload.
	/// </summary>
	Task EnsureCanRead(IRootEntity entity, CancellationToken token);
}
