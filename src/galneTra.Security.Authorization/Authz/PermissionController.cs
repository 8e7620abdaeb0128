/*
 * Serves permission reads and writes for a team or staff member. Update grants one action on an
 * entity kind, or on one record of it, to each membership the account service returns, with the
 * organization's membership as grantor. Get, Modules and Query each resolve a membership and an
 * organization from the query. They read that membership's permissions through the authorization
 * service and shape them into PermissionModel trees. MakeModel builds the tree for Get and Query:
 * a team node, one child for the requested entity kind, and grandchildren for single records that
 * carry a stronger right than the kind-wide one.
 */
using System.Runtime.CompilerServices;
using galneTra.Data.Standard;
using galneTra.Data.Standard.Extensions;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Security.Definition;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Security.Standard;
using Humanizer;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace galneTra.Security.Authorization.Authz;

public class PermissionController(Factory factory) : GenericController(factory) {
	/// <summary>
	/// Each of these properties calls _factory.New on every access rather than holding a field.
	/// </summary>
	IAuthzService _authz => _factory.New<IAuthzService>();
	IAccountService _accounts => _factory.New<IAccountService>();
	Repository<Permission> _repository => _factory.New<Repository<Permission>>();
	IMembershipService _memberships => _factory.New<IMembershipService>();

	public async Task<IActionResult> Update(
		[FromQueryCase(nameof(teamId))] Id? teamId, [FromQueryCase(nameof(staffId))] Id? staffId, [FromQueryCase(nameof(entity))] string entity,
		[FromQueryCase(nameof(entityId))] Id? entityId, [FromQuery] EntityAction action, CancellationToken token) {
		var memberships = await _accounts.Memberships(teamId, staffId, token);
		// The grantor is the membership id of the organization that OrganizationOf finds, trying
		// the team first and then the staff member; if neither resolves, a null id is passed on.
		var grantor = await _memberships.MembershipId<Organization>((await OrganizationOf(teamId, staffId, token))?.Id, token);

		foreach (var membership in memberships) {
			// A grant that throws for one membership is caught, so the remaining memberships still
			// get theirs; the response is Ok either way.
			try {
				await _authz.Grant(new MembershipContext {
					GrantorId = grantor,
					MembershipId = membership.Id,
					EntityKind = (EntityKind)entity,
					EntityId = entityId,
					Action = action
				}, token);
			} catch (Exception) {
			}
		}
		return Ok;
	}

	[Produces<PermissionModel>]
	public async Task<IActionResult> Get([FromQueryCase(nameof(teamId))] Id? teamId, [FromQueryCase(nameof(staffId))] Id? staffId, string entity,
		[FromQueryCase(nameof(entityId))] Id? entityId, CancellationToken token) {
		var memberships = await _accounts.Memberships(teamId, staffId, token);
		// With no memberships for the team or staff member, the caller's own account id is used
		// instead.
		var membershipId = memberships?.FirstOrDefault()?.Id ?? _account.Id;
		_logger.LogDebug("membershipId = {membershipId}", membershipId);
		var kind = (EntityKind)entity;

		var privileges = await _authz.Permissions(new SearchFilter {
			MembershipId = membershipId,
			Entity = kind,
			EntityId = entityId
		}, token);
		privileges = [.. privileges.OrderByDescending(e => e.Action)];

		var organization = await OrganizationOf(teamId, staffId, token);
		// An organization that isn't found gives id 0 and a null name, which only feed the ids and
		// text in the model.
		var organizationId = organization?.Id ?? default;
		var organizationName = organization?.Name;

		// MakeModel returns null when the membership belongs to no team or when no permission
		// matches the kind; that case ends in ForbiddenException.
		if (await MakeModel(privileges, organizationId, organizationName, (long)membershipId, kind, (long?)entityId, token) is { } result) {
			return OkAt(result);
		}

		throw new ForbiddenException(Lang.no_permission_expose_resource);
	}

	public async IAsyncEnumerable<ModuleSpace> Modules([FromQueryCase(nameof(staffId))] Id? staffId, [FromQueryCase(nameof(teamId))] Id? teamId,
		[EnumeratorCancellation] CancellationToken token) {
		// Without a staff id the organization stays null, so isRootOrganization is false and
		// PlatformModule rights are filtered out below.
		Staff? staff = staffId != null ? await _repository.Of<Staff>(true).FirstOrDefaultAsync(staffId, token) : null;
		Organization? organization = staff != null ? await _repository.Of<Organization>(true).Include(e => e.Parent)
			.FirstOrDefaultAsync(e => e.Id == staff.OrganizationId, token) : null;
		var isRootOrganization = organization is { ParentId : null };

		// With no team id the stream ends without yielding anything.
		if (teamId.NotEmpty()) {
			var team = await _repository.Of<Team>(true).Where(e => e.Id == (long?)teamId).Select(e => new {
					e.Name,
					e.MembershipId,
					e.Description
				}).FirstOrDefaultAsync(token)
				?? throw new ForbiddenException(Lang.no_privileges_team);

			var privileges = await _authz.Permissions(new SearchFilter {
				MembershipId = team.MembershipId
			}, token);

			// Module kinds have no entity definition (no scope to read): a right on one of the Apps is a module right.
			var list = privileges.Where(e => _authz.Apps().Any(space => string.Equals((string)space.Entity, e.Entity.ToString(), StringComparison.OrdinalIgnoreCase))
			                                 && (isRootOrganization || e.Entity != (EntityKind)"PlatformModule"))
				.OrderByDescending(e => e.Action).ToList();

			// Each module right becomes its own ModuleSpace holding one permission, strongest
			// action first; the with expression copies Membership with TeamId set.
			foreach (var privilege in list) {
				var permission = Map<PermissionModel>(privilege);
				permission.OrganizationId = organization?.Id;
				permission.Membership = permission.Membership with {
					TeamId = teamId
				};

				yield return new ModuleSpace { Entity = privilege.Entity, Permissions = [permission] };
			}
		}
	}

	public async IAsyncEnumerable<PermissionModel> Query([FromQuery] SearchFilter queryFilter, [FromQueryCase(nameof(module))] string module,
		[EnumeratorCancellation] CancellationToken token) {
		Organization? organization = null;
		// The branches pick the membership in priority order: an explicit membership id, then a
		// team, then a staff member. The team and staff branches write the membership id back into
		// queryFilter, and the later reads use it.
		if (queryFilter.MembershipId.NotEmpty()) {
			var staff = await _repository.Of<Staff>(true).FirstOrDefaultAsync(e => e.Account.MembershipId == (long?)queryFilter.MembershipId, token);
			organization = staff != null ? await _repository.Of<Organization>(true).Include(e => e.Parent)
				.FirstOrDefaultAsync(e => e.Id == staff.OrganizationId, token) : null;
		} else if (queryFilter.TeamId != null) {
			var team = await _repository.Of<Team>().Include(e => e.Membership).FirstOrDefaultAsync(e => e.Id == queryFilter.TeamId, token)
				?? throw new NotFoundException(Lang.no_data);
			organization = await _repository.Of<Organization>(true).FirstOrDefaultAsync(team.OrganizationId, token);
			queryFilter.MembershipId = team.MembershipId;
		} else if (queryFilter.StaffId != null) {
			var staff = await _repository.Of<Staff>(true).FirstOrDefaultAsync(queryFilter.StaffId, token);
			// A staff member with no account membership leaves MembershipId at 0.
			queryFilter.MembershipId = await _memberships.MembershipId<Account>(staff?.AccountId, token) ?? 0;
			organization = staff != null ? await _repository.Of<Organization>(true).Include(e => e.Parent)
				.FirstOrDefaultAsync(e => e.Id == staff.OrganizationId, token) : null;
		}

		// The organization id falls back from the resolved organization to the filter's
		// OrganizationId, and then to 0.
		var organizationId = organization?.Id ?? queryFilter.OrganizationId?.Value ?? default;
		var grantor = await _memberships.MembershipId<Organization>(organizationId, token);
		// module is matched to an app's entity name ignoring case; no match is forbidden.
		var appModule = _authz.Apps().FirstOrDefault(e => string.Equals((string)e.Entity, module, StringComparison.InvariantCultureIgnoreCase))
		                ?? throw new ForbiddenException(Lang.no_permission_expose_resource);
		// Only rights granted by the organization's membership on this module are kept. The Where
		// runs lazily, when ToList is called below.
		var privileges = (await _authz.Permissions(new SearchFilter { MembershipId = queryFilter.MembershipId }, token)).Where(e =>
			// Only the module's own rights are shown (MakeModel keeps those); module kinds have no entity definition to read a scope from.
			e.GrantorId == grantor && e.Entity == appModule.Entity);

		// When the membership lists itself among its own SubGroups, a model holding only the
		// module entity is yielded and MakeModel is skipped.
		if (await _repository.Of<Membership>().Include(e => e.SubGroups).Where(e => e.Id == (long?)queryFilter.MembershipId)
			.Select(e => e.SubGroups).AnyAsync(e => e.Any(v => v.Id == (long?)queryFilter.MembershipId), token)) {
			yield return new() {
				Entity = appModule.Entity
			};
			yield break;
		}

		// MakeModel can return null here, and that null is yielded as the stream's single item.
		yield return await MakeModel(privileges.ToList(), organizationId, organization?.Name,
			queryFilter.MembershipId.GetValueOrDefault(), appModule.Entity, null, token);
	}

	/// <summary>
	/// The organization of the team, else of the staff member.
	/// </summary>
	private async Task<Organization?> OrganizationOf(Id? teamId, Id? staffId, CancellationToken token) {
		// A team id that matches no team yields null and falls through to the staff lookup; the
		// casts to long? make a missing row read as null rather than 0.
		var organizationId = await _repository.Of<Team>(true).Where(e => e.Id == (long?)teamId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token)
		                     ?? await _repository.Of<Staff>(true).Where(e => e.Id == (long?)staffId).Select(e => (long?)e.OrganizationId).FirstOrDefaultAsync(token);
		return await _repository.Of<Organization>(true).FirstOrDefaultAsync(organizationId, token);
	}

	private async Task<PermissionModel?> MakeModel(List<Permission> privileges, long organizationId, string organizationName, long membershipId, EntityKind entity,
		long? entityId, CancellationToken token) {
		// The team whose membership is membershipId is looked up through Cached under the key
		// "MakeModel" and the membership id. When no such team exists, the method returns null.
		if (await Cached("MakeModel", membershipId, async () => {
			    var teamRow = await _repository.Of<Team>(true).Where(e => e.MembershipId == membershipId).Select(e => new { e.Id, e.Name, e.Description })
				    .FirstOrDefaultAsync(token);
			    return teamRow == null ? null : new {
				    Id = (long)teamRow.Id,
				    teamRow.Name,
				    teamRow.Description
			    };
		    }) is { } team) {
			// Sorting strongest action first makes the FirstOrDefault below pick the strongest
			// kind-wide right when several exist.
			privileges = [.. privileges.OrderByDescending(e => e.Action)];
			var result = new PermissionModel {
				Id = team.Id,
				Description = team.Description,
				OrganizationId = organizationId,
				Membership = new() {
					Name = team.Name
				}
			};

			// Only the requested kind is kept, so the grouping produces at most one child.
			var list = privileges.Where(e => entity == e.Entity);

			foreach (var entityPermissions in list.GroupBy(e => e.Entity)) {
				result.Children ??= [];
				// When no kind-wide right exists, a blank permission with only Entity set is used;
				// its Action is the type's default, and that value drives the comparison below.
				var entityPrivilege = entityPermissions.FirstOrDefault(e => !e.EntityId.HasValue) ?? new() {
					Entity = entityPermissions.Key
				};
				var child = Map<PermissionModel>(entityPrivilege);
				child.OrganizationId = organizationId;
				child.Membership = result.Membership with {
					TeamId = team.Id
				};
				// The kind's display name is pluralized with Humanizer to form the node name.
				child.Name = entityPermissions.Key.GetName().Pluralize();
				// Only actions above zero get a "can ... all" description.
				if (child.Action > 0) {
					child.Description = string.Format(Lang.can__1__all__2__in__3_, team.Name, child.Action.Description().ToLower(), child.Name.ToLower(),
						organizationName);
				}

				// Record rights are kept only when they are numerically stronger than the
				// kind-wide action. For example, with a kind-wide action of value 1, a record
				// right of value 1 is dropped and one of value 2 becomes a grandchild.
				var relevants = entityPermissions.Where(e => e.EntityId.HasValue && (int)e.Action > (int)entityPrivilege.Action).ToList();
				
				if (relevants.Any()) {
					child.Children = [];
					foreach (var entityPermission in relevants) {
						var entityRoutePrivilege = Map<PermissionModel>(entityPermission);
						entityRoutePrivilege.OrganizationId = organizationId;
						entityRoutePrivilege.Membership = child.Membership with {
							TeamId = team.Id
						};

						// The record is loaded by its kind and id, and Describe then supplies its
						// display name.
						var entityDef = await _repository.FirstOrDefaultAsync(entityPermission.Entity, entityPermission.EntityId, token).NoThrow();
						var (itemName, _) = await entityDef.Describe(EntityAction.Unknown, ActionState.Affirmative, _repository.Db(), token);
						entityRoutePrivilege.Name = itemName;

						entityRoutePrivilege.Description = string.Format(Lang.can__1___2____3__in__4_, team.Name, entityRoutePrivilege.Action.Description().ToLower(),
							entity.GetName().ToLower(), entityRoutePrivilege.Name, organizationName);

						// The kind-wide action sets which actions a record may take. Unknown
						// allows Unknown, View or Deny; View allows View or Deny; any other action
						// pins the record to that same action.
						entityRoutePrivilege.AllowedActions = child.Action switch {
							EntityAction.Unknown => [EntityAction.Unknown, EntityAction.View, EntityAction.Deny],
							EntityAction.View => [EntityAction.View, EntityAction.Deny],
							_ => [child.Action]
						};
						child.Children.Add(entityRoutePrivilege);
					}

					// When a single record was requested and the kind-wide action is Unknown, the
					// child's Entity is cleared.
					if (entityId.NotEmpty() && child.Action == EntityAction.Unknown) {
						child.Entity = null;
					}
				} else if (entityId.NotEmpty() && entityPrivilege.Action < EntityAction.Deny) {
					var entityRecord = await _repository.FirstOrDefaultAsync(entity, entityId, token).NoThrow();
					var (itemName, _) = await entityRecord.Describe(EntityAction.Unknown, ActionState.Affirmative, _repository.Db(), token);

					child.Children = [
						new() {
							Name = itemName,
							Description = child.Action <= 0
								? string.Format(Lang.has_no_permission_for__1____2_, team.Name, entity.GetName().ToLower(), itemName)
								: string.Format(Lang.can__1___2____3__in__4_, team.Name, child.Action.Description().ToLower(), entity.GetName().ToLower(), itemName,
									organizationName),
							Entity = entity,
							EntityId = entityId,
							Action = child.Action,
							AllowedActions = child.Action switch {
								EntityAction.Unknown => [EntityAction.Unknown, EntityAction.View, EntityAction.Deny],
								EntityAction.View => [EntityAction.View, EntityAction.Deny],
								_ => [child.Action]
							},
							Membership = child.Membership with {
								TeamId = team.Id
							}
						}
					];
				}

				// The kind node itself may only keep its current action.
				child.AllowedActions = [child.Action];
				result.Children.Add(child);
			}

			// result.Children stays null unless a group was processed, so a request with no
			// matching rights returns null.
			return result.Children?.Any() == true ? result : null;
		}

		return null;
	}
}
