/*
 * Grants, revokes and checks per-staff read and write rights on kinds of records. It keeps two
 * stores: Privilege rows for ordinary kinds, and Identity roles named "Kind:Action" for kinds
 * whose PrivilegeAttribute is marked System. The public Allow and Deny methods route each request
 * to one store or the other through the private AllowRole and DenyRole helpers. InitializeRole
 * seeds the role catalogue the first time any role is handed out. The Has and Ensure families read
 * both stores to answer, or to throw a Forbidden error. Only rows with no DeletedOn and with no
 * expiry or a future ExpiresOn count as live.
 */
using System.Net;
using System.Runtime.CompilerServices;
using galneTra.Data.Standard;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Schools;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Security.Identity;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Security.Standard;
using Humanizer;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using QueryableExtensions = galneTra.Platform.Extensions.QueryableExtensions;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.ViewModels.Processing;
using galneTra.Platform.Telemetry;
using galneTra.Platform.ViewModels.Security;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Security.Authorization;

/// <summary>
/// Acts on behalf of the signed-in account held in _account, which is both the granter checked by
/// the role helpers and the subject of the parameterless Has, CanRead and Ensure overloads.
/// </summary>
public class AuthzService(Platform.Standard.Constructs.Factory factory, IAccount account) : BaseAPI(factory), IAuthzService {
	private readonly IAccount _account = account;

	/// <summary>
	/// Built through the factory on first use, so calls that never touch roles never create these
	/// managers.
	/// </summary>
	private readonly Lazy<RoleManager<IdentityRole<long>>> _roleManager =
		new(factory.New<RoleManager<IdentityRole<long>>>);

	private readonly Lazy<UserManager<Account>> _userManager = new(factory.New<UserManager<Account>>);

	private readonly Lazy<IRepository<Privilege>> _repository = new(factory.New<IRepository<Privilege>>);

	/// <summary>
	/// Inserts or updates the single stored row for this staff and entity, capped to what a fully
	/// allowed Privilege for that entity may carry.
	/// </summary>
	public async Task<IActionResult> Allow(Privilege privilege, CancellationToken token) {
		var repository = _repository.Value.Of<Privilege>(false).WithTracking();

		try {
			// Resolves the staff record before any write, so an unknown StaffId fails here with
			// nothing changed.
			var staff = await repository.Of<Staff>(true)
				.FirstAsync(privilege.StaffId, token);

			var (_, prAttribute) = privilege.Entity.Privilege();

			// For system kinds, write takes precedence over read when the matching role is
			// granted. The stored row is still written afterwards.
			if (prAttribute?.System ?? false) {
				if (privilege.CanWrite)
					await AllowRole(staff.Id, privilege.Entity, EntityAction.Write, token);
				else if (privilege.CanRead)
					await AllowRole(staff.Id, privilege.Entity, EntityAction.Read, token);
			}

			var entity = await repository.FirstOrDefaultAsync(e =>
				e.StaffId == privilege.StaffId && e.Entity == privilege.Entity, token);
			// Builds a template for this entity with everything the entity allows; any flag the
			// template lacks is forced off in the request. For example, if the template carries no
			// write right, a request with CanWrite true is saved with CanWrite false.
			var prv = new Privilege().For(privilege.Entity).Allow();

			if (!prv.CanWrite)
				privilege.CanWrite = false;

			if (!prv.CanRead)
				privilege.CanRead = false;

			// No existing row means insert; otherwise the two flags of the tracked row are
			// overwritten and a deleted or expired row is made live again with the requested expiry.
			if (entity is null)
				return await repository.AddAsync(privilege, token);

			entity.CanWrite = privilege.CanWrite;
			entity.CanRead = privilege.CanRead;
			entity.DeletedOn = null;
			if (entity.ExpiresOn <= DateTimeOffset.UtcNow)
				entity.ExpiresOn = privilege.ExpiresOn;
			
			return await repository.UpdateAsync(entity, token);
		}
		finally {
			if (repository is not null)
				await repository.DisposeAsync();
		}
	}

	/// <summary>
	/// Adds one action to a staff's rights, keyed on the entity kind that Privilege() returns.
	/// </summary>
	public async Task<IActionResult> Allow(long staffId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token) {
		var (entity, prAttribute) = entityKind.Privilege();

		// EntityKind.None from Privilege() means the kind has no privilege definition, so nothing
		// is granted.
		if (entity == EntityKind.None)
			return Error(string.Format(Lang.Allow__0__has_no_privilege_definition_, entityKind));

		if (prAttribute.System)
			return await AllowRole(staffId, entityKind, entityAction, token);

		var privilege = await _repository.Value.WithTracking().FirstOrDefaultAsync(e =>
			e.StaffId == staffId && e.Entity == entity, token);

		// A missing row is created with just the requested action; an existing row gets the action
		// added through Allow(entityAction) and is saved.
		if (privilege == null) {
			privilege = new Privilege {
				StaffId = staffId,
				Entity = entity
			}.Allow(entityAction);

			await _repository.Value.AddAsync(privilege, token);
		}
		else
			await _repository.Value.UpdateAsync(privilege.Allow(entityAction), token);
		return Ok(privilege);
	}

	/// <summary>
	/// Puts the staff's account into the "Kind:Action" role. Only a caller who already holds the
	/// write role for that kind may do this.
	/// </summary>
	private async Task<IActionResult> AllowRole(long staffId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token) {
		var (entity, prAttribute) = entityKind.Privilege();

		if (entity == EntityKind.None || prAttribute == null)
			return Error(string.Format(Lang.Allow__0__has_no_privilege_definition_, entityKind));

		if (!prAttribute.System)
			return Error(string.Format(Lang.Allow_Entity__0__is_not_a_system_privilege_entity_, entityKind));

		var repository =
			_repository.Value.Of<Privilege>(false).WithTracking(tracking: false);

		try {
			var account =
				await repository.Of<Account>(true).FirstAsync(_account.Id, token);
			var staffAccount =
				await repository.Of<Account>(true).FirstAsync(e => e.Staffs.Any(s => s.Id == staffId), token);

			// Seeds the role catalogue before any role lookup, because on an empty link table the
			// roles may not exist yet.
			await InitializeRole(token);

			var roleName = $"{entity}:{entityAction}";
			var readRoleName = $"{entity}:{EntityAction.Read}";
			var writeRoleName = $"{entity}:{EntityAction.Write}";

			if (!await _userManager.Value.IsInRoleAsync(account, writeRoleName))
				return Error(string.Format(Lang.Account__0__is_not_in_role___1___therefore_cannot_grant_the_privilege_to__2__,
					_account.FullName,
					entity.Humanize(),
					staffAccount.FullName
				));

			// Already in the requested role means nothing to do.
			if (await _userManager.Value.IsInRoleAsync(staffAccount, roleName))
				return Ok();

			// A staff account ends up in at most one of the two roles for a kind, so the opposite
			// role is removed before the new one is added.
			if (entityAction == EntityAction.Read && await _userManager.Value.IsInRoleAsync(staffAccount, writeRoleName))
				await DenyRole(staffId, entityKind, EntityAction.Write, token);
			else if (entityAction == EntityAction.Write && await _userManager.Value.IsInRoleAsync(staffAccount, readRoleName))
				await DenyRole(staffId, entityKind, EntityAction.Read, token);

			// Checked again because the DenyRole call above may have changed the staff's
			// memberships.
			if (await _userManager.Value.IsInRoleAsync(staffAccount, roleName))
				return Ok();

			var role = await _roleManager.Value.FindByNameAsync(roleName);

			// Creates the role on demand and reads it back, so role.Id is the stored key.
			if (role == null) {
				await _roleManager.Value.CreateAsync(new IdentityRole<long> {Name = roleName});
				role = await _roleManager.Value.FindByNameAsync(roleName);
			}

			if (role == null)
				return Error(Lang.Role + " " + Lang.Not_Found);

			// Writes the user-role link straight into the context rather than going through
			// UserManager, then saves it at once.
			repository.Db().Set<IdentityUserRole<long>>().Add(
				new IdentityUserRole<long> {
					RoleId = role.Id,
					UserId = staffAccount.Id
				});

			await repository.Db().SaveChangesAsync(token);
			
			return Ok();
		}
		finally {
			repository?.Dispose();
		}
	}

	/// <summary>
	/// Applies Allow(Privilege) to each entry. Any exception raised by the batch is returned as an
	/// error result instead of propagating.
	/// </summary>
	public async Task<IActionResult> Allow(IEnumerable<Privilege> privileges, CancellationToken token) {
		try {
			await privileges.RunAsync(async privilege => { if (await Allow(privilege, token) is Error error) throw error; }, 100, null, token).Throw();
			return Ok();
		}
		catch (Exception exception) {
			return Error(exception);
		}
	}

	public async Task<IActionResult> Deny(long staffId, EntityKind entity, EntityAction entityAction,
		CancellationToken token) {

		// GetAll returns both the stored rows and the role-derived privileges that currently grant
		// this action.
		var privileges = await GetAll(staffId, entity, entityAction, token);

		if (privileges is null || !privileges.Any())
			return Ok();

		// Each readable entry also yields a write-only copy, and the list is then filtered on the
		// action being denied.
		var commonPrivileges = privileges.SelectMany(e => {
			if (!e.CanRead)
				return new[] { e };
			
			return new[] { e, new Privilege {
				Entity = e.Entity,
				StaffId = e.StaffId,
				CanRead = false,
				CanWrite = true
			} };
		}).Where(e => e.Has(entityAction));

		foreach (var item in commonPrivileges) {
			var (_, prAttribute) = item.Entity.Privilege();
			// System kinds are revoked through roles: readable entries drop the read role and the
			// rest drop the write role.
			if (prAttribute?.System ?? false) {
				await DenyRole(staffId, entity, item.CanRead ? EntityAction.Read : EntityAction.Write, token);
				continue;
			}

			item.Deny(entityAction);

			var staff = await _repository.Value.Of<Staff>(true)
				.FirstAsync(item.StaffId, token);

			// Last-manager guard: once this entry loses write, some other staff in the same school
			// must still have a write row for the entity. Otherwise the method returns an error
			// without saving this entry, but entries handled earlier in the loop stay saved.
			if (!item.CanWrite) {
				var subject = await _repository.Value.Include(e => e.Staff)
					.FirstOrDefaultAsync(e => e.Staff.SchoolId == staff.SchoolId &&
					                          e.StaffId != staff.Id &&
					                          e.Entity == item.Entity &&
					                          e.CanWrite, token);

				if (subject == null) {
					return Error(
						string.Format(Lang.You_cannot_remove_this_privilege_for__0__,
							item.Staff?.Account?.FullName),
						string.Format(Lang.At_least_one_staff_must_be_able_to_manage__0__,
							item.Entity.GetName().ToLower().Pluralize()));
				}
			}

			// A row left with neither right is deleted; otherwise the reduced flags are saved.
			if (!item.CanRead && !item.CanWrite)
				await _repository.Value.DeleteAsync(item.Id, token);
			else
				await _repository.Value.UpdateAsync(item, token);
		}

		return Ok();
	}

	/// <summary>
	/// Takes the staff's account out of the "Kind:Action" role. The caller must hold that action
	/// through HasRole, and for Read a write role also satisfies this.
	/// </summary>
	private async Task<IActionResult> DenyRole(long staffId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token) {
		var (entity, prAttribute) = entityKind.Privilege();

		if (entity == EntityKind.None || prAttribute == null)
			return Error(string.Format(Lang.Allow__0__has_no_privilege_definition_, entityKind));

		if (!prAttribute.System)
			return Error(string.Format(Lang.Allow_Entity__0__is_not_a_system_privilege_entity_, entityKind));

		var repository = _repository.Value.Of<Privilege>(false)
			.WithTracking(tracking: false);

		try {
			var account = await repository.Of<Account>(true)
				.FirstAsync(_account.Id, token);
			var staffAccount = await repository.Of<Account>(true)
				.FirstAsync(e => e.Staffs.Any(s => s.Id == staffId), token);

			await InitializeRole(token);

			if (!await HasRole(account.Id, entityKind, entityAction, token))
				return Error(string.Format(Lang.Account__0__is_not_in_role___1___therefore_cannot_grant_the_privilege_to__2__,
					_account.FullName,
					entity.Humanize(),
					staffAccount.FullName
				));

			var role = await _roleManager.Value.FindByNameAsync($"{entity}:{entityAction}");

			// If the role doesn't exist, the empty name makes the membership check fail and the
			// method returns Ok.
			if (!await _userManager.Value.IsInRoleAsync(staffAccount, role?.Name ?? string.Empty))
				return Ok();

			// Removing Write is refused when no other user holds the write role, so each system
			// kind keeps at least one manager.
			if (entityAction == EntityAction.Write && !await _repository.Value.Db().Set<IdentityUserRole<long>>()
				    .AnyAsync(e => e.RoleId == role.Id && e.UserId != staffAccount.Id, token))

				return Error(
					string.Format(Lang.You_cannot_remove_this_privilege_for__0__,
						staffAccount.FullName),
					string.Format(Lang.At_least_one_staff_must_be_able_to_manage__0__,
						entity.Humanize().ToLower().Pluralize()));


			var roleName = $"{entity}:{entityAction}";
			var readRoleName = $"{entity}:{EntityAction.Read}";
			var writeRoleName = $"{entity}:{EntityAction.Write}";

			// Denying one action also denies the other when the staff holds it, mirroring the rule
			// in AllowRole.
			if (entityAction == EntityAction.Write && await _userManager.Value.IsInRoleAsync(staffAccount, readRoleName)) {
				repository.Clear();
				await _userManager.Value.RemoveFromRoleAsync(await repository.Of<Account>(true).FirstAsync(staffAccount.Id, token), readRoleName);
			}
			else if (entityAction == EntityAction.Read && await _userManager.Value.IsInRoleAsync(staffAccount, writeRoleName))
				await DenyRole(staffId, entityKind, EntityAction.Write, token);

			// Checked again because the nested DenyRole may already have removed this role.
			if (!await _userManager.Value.IsInRoleAsync(staffAccount, role?.Name ?? string.Empty))
				return Ok();

			// Clears tracked entities and reloads the account, so RemoveFromRoleAsync works on a
			// fresh instance rather than the one loaded earlier.
			repository.Clear();

			return await _userManager.Value
				.RemoveFromRoleAsync(await repository.Of<Account>(true).FirstAsync(staffAccount.Id, token), roleName)
				.AsActionResult();
		}
		finally {
			repository?.Dispose();
		}
	}

	/// <summary>
	/// Removes every right a staff has on a kind. System kinds lose both roles; otherwise all live
	/// rows for that staff and kind are deleted.
	/// </summary>
	public async Task<IActionResult> Deny(long staffId, EntityKind entityKind, CancellationToken token) {
		var (_, prAttribute) = entityKind.Privilege();

		if (prAttribute?.System ?? false)
			return await Task.FromResult(await DenyRole(staffId, entityKind, EntityAction.Write, token))
				.And(DenyRole(staffId, entityKind, EntityAction.Read, token));

		var now = DateTimeOffset.UtcNow;
		return await _repository.Value.DeleteAsync(_repository.Value.Where(e =>
			e.StaffId == staffId &&
			e.Entity == entityKind &&
			e.DeletedOn == null &&
			(e.ExpiresOn == null || e.ExpiresOn > now)), token);
	}

	/// <summary>
	/// Yields the account's live rows for staff records in the given school, then every
	/// role-derived privilege of the account. Roles belong to the account, so that second part
	/// doesn't depend on the school.
	/// </summary>
	public async IAsyncEnumerable<Privilege> Privileges(long accountId, long schoolId,
		[EnumeratorCancellation] CancellationToken token) {
		var now = DateTimeOffset.UtcNow;

		var entities = await _repository.Value.Db().Set<Privilege>()
			.Where(e =>
				e.Staff.AccountId == accountId &&
				e.Staff.SchoolId == schoolId &&
				e.DeletedOn == null && (e.ExpiresOn == null || e.ExpiresOn > now))
			.ToListAsync(token);

		foreach (var entity in entities)
			yield return entity;

		await foreach (var privilege in Roles(accountId, token))
			yield return privilege;
	}

	public async IAsyncEnumerable<Privilege> Privileges(long accountId, long schoolId,
		EntityKind entity,
		[EnumeratorCancellation] CancellationToken token) {
		await foreach (var pl in Privileges(accountId, schoolId, token)
			               .Where(e => e.Entity == entity))
			yield return pl;
	}

	/// <summary>
	/// Loads the school's live rows with their Staff attached. It then appends one entry for every
	/// system role in the catalogue, not just the roles that are held, and these entries carry no
	/// StaffId or Staff.
	/// </summary>
	public async IAsyncEnumerable<Privilege> Privileges(long schoolId) {
		var now = DateTimeOffset.UtcNow;
		var privileges = _repository.Value.Db().Set<Privilege>()
			.Include(e => e.Staff)
			.Where(e => e.Staff.SchoolId == schoolId &&
			            e.DeletedOn == null &&
			            (e.ExpiresOn == null || e.ExpiresOn > now)).ToList();

		foreach (var privilege in privileges)
			yield return privilege;

		foreach (var privilege in Roles().Select(e => {
			         // A role name is split on ':' into kind and action; a name ending in ":Write"
			         // yields CanWrite true and CanRead false, and ":Read" yields the reverse.
			         var name = e.Name?.Split(':').First().ToEnum<EntityKind>();
			         var action = e.Name?.Split(':').Last().ToEnum<EntityAction>();
			         return new Privilege {
				         Entity = name ?? EntityKind.None,
				         CanRead = action == EntityAction.Read && action != EntityAction.Write,
				         CanWrite = action == EntityAction.Write
			         };
		         }))
			yield return privilege;
	}

	/// <summary>
	/// Returns an uncompleted query of the account's live rows whose staff and school are not
	/// deleted, ordered by entity. The current time is captured when the query is built, not when
	/// it runs.
	/// </summary>
	public IQueryable<Privilege> Privileges(Account account) {
		var now = DateTimeOffset.UtcNow;
		var accountId = account.Id;

		return _repository.Value.Include(e => e.Staff)
			.ThenInclude(e => e.School)
			.Where(e => e.Staff.AccountId == accountId &&
			            e.Staff.DeletedOn == null &&
			            e.Staff.School.DeletedOn == null &&
			            e.DeletedOn == null &&
			            (e.ExpiresOn == null || e.ExpiresOn > now))
			.OrderBy(e => e.Entity);
	}

	public async IAsyncEnumerable<SchoolSpace> Spaces(Account account) {
		// Gathers the privileges yielded for each of the account's staff records and flattens them
		// into one sequence.
		var privileges = (await account.Staffs.RunAsync(staff => Privileges(staff.SchoolId).Where(e => e.StaffId == staff.Id)).Gather()).SelectMany(e => e);
		// Loads each of the account's student records with its school, keeping only those found
		// and whose school has no DeletedOn.
		var students =
			(await account.Students.RunAsync(student => _repository.Value.Db().Set<Student>()
				.Include(e => e.School)
				.FirstOrDefaultAsync(e => e.Id == student.Id))).Where(e => e != null && !e.School.DeletedOn.HasValue);

		// A privilege becomes a space by matching its entity name to a UxSpace member by name, and
		// StaffId comes from the account's first staff in that privilege's school.
		foreach (var school in privileges.Select(e => {
			         return new {
				         Id = e.Id,
				         SchoolId = e.Staff.SchoolId,
				         StaffId = account.Staffs.First(s => s.SchoolId == e.Staff.SchoolId)
					         .Id,
				         StudentId = 0L,
				         Space = e.Entity.ToString().ToEnum<UxSpace>()
			         };
		         }).Union(students.Where(e => e is not null).Select(e => {
			         return new {
				         Id = e!.Id,
				         SchoolId = e.School.Id,
				         StaffId = 0L,
				         StudentId = e.Id,
				         Space = UxSpace.Student
			         };
		         })).Where(e => e.Space != UxSpace.None)
		        )
			yield return new SchoolSpace {
				Id = school.Id,
				Name = school.Space.Humanize(),
				Space = school.Space,
				SchoolId = (Indentifier.Id)school.SchoolId,
				StaffId = (Indentifier.Id)school.StaffId,
				StudentId = (Indentifier.Id)school.StudentId
			};
	}

	/// <summary>
	/// Loads the current account and streams its spaces, passing the token on to the enumeration.
	/// </summary>
	public async IAsyncEnumerable<SchoolSpace> Spaces([EnumeratorCancellation] CancellationToken token) {
		var account = await _repository.Value.Of<Account>(true).FirstAsync(_account.Id, token);
		await foreach (var privilege in Spaces(account).WithCancellation(token))
			yield return privilege;
	}

	/// <summary>
	/// Answers whether the account's staff record in the school holds the action. Any failure,
	/// including having no staff record there, is logged and answered as false.
	/// </summary>
	public async Task<bool> Has(long? schoolId, long accountId, EntityKind entity, EntityAction entityAction, CancellationToken token = default) {
		try {
			// A School check with no school id passes without any lookup.
			if (entity == EntityKind.School && schoolId.IsEmpty())
				return true;

			var staff = await _repository.Value.Of<Staff>(true)
				.FirstAsync(e => e.AccountId == accountId && e.SchoolId == schoolId, token);

			return await Get(staff.Id, entity, entityAction, token) != null;
		}
		catch (Exception exception) {
			_logger.Error(exception);
			return false;
		}
	}

	/// <summary>
	/// Returns the privilege that grants the action, or null. System kinds get a privilege built
	/// from the role check; other kinds use the live stored row.
	/// </summary>
	public async Task<Privilege?> Get(long staffId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token = default) {
		var now = DateTimeOffset.UtcNow;

		var (entity, prAttribute) = entityKind.Privilege();
		if (prAttribute is null)
			return null;

		Privilege? privilege;
		if (prAttribute.System) {
			var account = await _repository.Value.Of<Account>(true)
				.FirstAsync(e => e.Staffs.Any(s => s.Id == staffId), token);
			var allow = await HasRole(account.Id, entityKind, entityAction, token);
			
			privilege = new Privilege {
				StaffId = staffId,
				Entity = entity,
				CanRead = entityAction == EntityAction.Read ? allow : false,
				CanWrite = entityAction == EntityAction.Write ? allow : false
			};
		} else {
			privilege = await _repository.Value.FirstOrDefaultAsync(e =>
																		e.StaffId == staffId && e.Entity == entity &&
																		e.DeletedOn == null &&
																		(e.ExpiresOn == null || e.ExpiresOn > now),
				 token);
		}

		// The privilege is returned only when Has(entityAction) holds for it; otherwise the result
		// is null.
		return privilege.Has(entityAction) ? privilege : null;

	}

	/// <summary>
	/// Resolves an alias from PrivilegeAttribute, so rows stored under the aliased kind answer for
	/// this kind. It then merges the live rows with the account's role-derived privileges.
	/// </summary>
	public async Task<List<Privilege>> GetAll(long staffId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token = default) {
		var now = DateTimeOffset.UtcNow;

		// A kind with no PrivilegeAttribute yields an empty list rather than an error.
		var ent = entityKind.GetAttribute<PrivilegeAttribute>();
		if (ent is null) return new List<Privilege>();

		var entity = ent.Alias != EntityKind.None ? ent.Alias : entityKind;

		var privileges = await _repository.Value.Where(e =>
			                    e.StaffId == staffId && e.Entity == entity &&
			                    e.DeletedOn == null && (e.ExpiresOn == null || e.ExpiresOn > now))
		                    .ToListAsync(token);

		var account = await _repository.Value.Of<Account>(true)
			.FirstAsync(e => e.Staffs.Any(v => v.Id == staffId), token);

		return privileges.Union(await Roles(account.Id, token).ToListAsync(token))
			.Where(e => e.Entity == entity && e.Has(entityAction)).ToList();
	}

	/// <summary>
	/// True when the current account has any staff record in the school, whatever its rights.
	/// </summary>
	public async Task<bool> Has(long? schoolId, CancellationToken token = default) =>
		await _repository.Value.Of<Staff>(true)
			.AnyAsync(e => e.AccountId == _account.Id &&
			               e.SchoolId == schoolId, token);

	public Task<bool>
		Has(long? schoolId, EntityKind entity, EntityAction entityAction, CancellationToken token = default) =>
		Has(schoolId, _account.Id, entity, entityAction, token);

	public Task<bool> Has(long? schoolId, IRootEntity entity, EntityAction entityAction,
		CancellationToken token = default) =>
		Has(schoolId, _account.Id, entity.Kind(), entityAction, token);

	public Task<bool> Has<T>(long? schoolId, EntityAction entityAction, CancellationToken token = default) =>
		Has(schoolId, _account.Id, typeof(T).Kind(), entityAction, token);

	public Task<bool> CanWrite<T>(long? schoolId, CancellationToken token = default) =>
		Has(schoolId, _account.Id, typeof(T).Kind(), EntityAction.Write, token);

	public Task<bool> CanRead<T>(long? schoolId, CancellationToken token = default) =>
		Has(schoolId, _account.Id, typeof(T).Kind(), EntityAction.Read, token);

	/// <summary>
	/// Throws a Forbidden error when the current account has no staff record in the school.
	/// </summary>
	public async Task Ensure(long? schoolId, CancellationToken token = default) {
		if (await Has(schoolId, token))
			return;

		throw new Error(Lang.Not_authorized) {
			Status = HttpStatusCode.Forbidden
		};

	}

	public async Task Ensure(long? schoolId, EntityKind entity, EntityAction entityAction, CancellationToken token = default) {
		if (await Has(schoolId, _account.Id, entity, entityAction, token))
			return;
		throw Forbidden(entity, entityAction);
	}

	/// <summary>
	/// Returns Ok on success but reports refusal by throwing, not through the result.
	/// </summary>
	public async Task<IActionResult> Ensure(long? schoolId, long accountId, EntityKind entity, EntityAction entityAction, CancellationToken token = default) {
		if (await Has(schoolId, accountId, entity, entityAction, token))
			return Ok();
		throw Forbidden(entity, entityAction);
	}

	public Task Ensure<T>(long? schoolId, EntityAction entityAction, CancellationToken token = default) =>
		Ensure(schoolId, _account.Id, typeof(T).Kind(), entityAction, token);


	public Task EnsureCanWrite(long? schoolId, EntityKind entity, CancellationToken token = default) =>
		Ensure(schoolId, _account.Id, entity, EntityAction.Write, token);

	public Task EnsureCanRead(long? schoolId, EntityKind entity, CancellationToken token = default) =>
		Ensure(schoolId, _account.Id, entity, EntityAction.Read, token);

	public Task EnsureCanWrite<T>(long? schoolId, CancellationToken token = default) =>
		Ensure(schoolId, _account.Id, typeof(T).Kind(), EntityAction.Write, token);

	public Task EnsureCanRead<T>(long? schoolId, CancellationToken token = default) =>
		Ensure(schoolId, _account.Id, typeof(T).Kind(), EntityAction.Read, token);

	/// <summary>
	/// A write role also satisfies a read check: an account in only "Kind:Write" passes both Read
	/// and Write, while one in only "Kind:Read" passes Read alone.
	/// </summary>
	private async Task<bool> HasRole(long? accountId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token) {
		var account = await _repository.Value.Of<Account>(false).FirstAsync(e => e.Id == accountId, token);

		if (entityAction == EntityAction.Read)
			return await _userManager.Value.IsInRoleAsync(account, $"{entityKind}:{entityAction}") ||
			       await _userManager.Value.IsInRoleAsync(account, $"{entityKind}:{EntityAction.Write}");

		return await _userManager.Value.IsInRoleAsync(account, $"{entityKind}:{entityAction}");
	}

	/// <summary>
	/// These checks ignore schools; they look only at the current account's roles for the type's
	/// kind.
	/// </summary>
	public async Task<bool> CanWrite<T>(CancellationToken token) =>
		await HasRole(_account.Id, typeof(T).Kind(), EntityAction.Write, token);

	public async Task<bool> CanRead<T>(CancellationToken token) =>
		await HasRole(_account.Id, typeof(T).Kind(), EntityAction.Read, token);

	public async Task EnsureCanRead<T>(CancellationToken token) {
		if (await CanRead<T>(token))
			return;

		throw Forbidden(typeof(T).Kind(), EntityAction.Read);
	}

	public async Task EnsureCanWrite<T>(CancellationToken token) {
		if (await CanWrite<T>(token))
			return;

		throw Forbidden(typeof(T).Kind(), EntityAction.Write);
	}

	/// <summary>
	/// Builds the full role catalogue in memory, a Read role and a Write role for every EntityKind
	/// whose PrivilegeAttribute is marked System. Nothing here is saved.
	/// </summary>
	private IEnumerable<IdentityRole<long>> Roles() =>
		Enum.GetValues(typeof(EntityKind)).OfType<EntityKind>()
			.Where(e => e.Privilege().Item2?.System ?? false)
			.SelectMany<EntityKind, IdentityRole<long>>(e => [
				new IdentityRole<long>($"{e}:{EntityAction.Read}"),
				new IdentityRole<long>($"{e}:{EntityAction.Write}"),
			]);

	/// <summary>
	/// Turns each role the account holds back into a Privilege by parsing its "Kind:Action" name.
	/// An account with no role links yields nothing.
	/// </summary>
	private async IAsyncEnumerable<Privilege> Roles(long accountId, [EnumeratorCancellation] CancellationToken token) {
		var db = _repository.Value.Db();

		var accountRoleIds = await db
			.Set<IdentityUserRole<long>>()
			.Where(e => e.UserId == accountId)
			.Select(e => e.RoleId)
			.ToListAsync(token);

		if (!accountRoleIds.Any())
			yield break;

		var allRoles = await db.Set<IdentityRole<long>>().Where(e => accountRoleIds.Contains(e.Id))
			.ToListAsync(token);

		// First throws if a linked role id has no matching role row.
		foreach (var privilege in from roleId in accountRoleIds
		         let role = allRoles.First(e => e.Id == roleId)
		         let name = role.Name?.Split(':').First().ToEnum<EntityKind>()
		         let action = role.Name?.Split(':').Last().ToEnum<EntityAction>()
		         select new Privilege {
			         Entity = name ?? EntityKind.None,
			         CanRead = action == EntityAction.Read && action != EntityAction.Write,
			         CanWrite = action == EntityAction.Write
		         })
			yield return privilege;
	}

	/// <summary>
	/// Runs its body only while no user-role link exists anywhere. It then creates every catalogue
	/// role and, when every school is owned by the current account, puts that account in all of
	/// them. AllAsync is also true when there are no schools, so the first caller in that case
	/// becomes manager of every system kind.
	/// </summary>
	private async Task InitializeRole(CancellationToken token) {
		var repository = _repository.Value;
		var db = repository.Db();

		// Check if any role link exists.
		if (!await db.Set<IdentityUserRole<long>>().AnyAsync(token)) {
			var systemRoles = Roles().ToList();
			foreach (var role in systemRoles)
				await _roleManager.Value.CreateAsync(role);

			var account = await repository.Of<Account>(true).FirstAsync(_account.Id, token);
			if (await repository.Of<School>(true).AllAsync(e => e.OwnerId == account.Id, token))
				await _userManager.Value.AddToRolesAsync(account, systemRoles.Select(e => e.Name));
		}
	}

	/// <summary>
	/// Builds the Forbidden error. It uses the attribute's Read, Write or Delete text when present,
	/// or else a default phrase with the pluralized kind name.
	/// </summary>
	private Error Forbidden(EntityKind entity, EntityAction entityAction) {
		var allow = Lang.You_are_not_authorized_to__0__;
		string format;

		switch (entityAction) {
			case EntityAction.Read:
				format = entity.Privilege().Item2?.Read ?? string.Format(Lang.View__0_, entity.Humanize().Pluralize());
				break;
			case EntityAction.Write:
				format = entity.Privilege().Item2?.Write ?? string.Format(Lang.Add__Update_or_Delete__0_, entity.Humanize().Pluralize());
				break;
			case EntityAction.Delete:
				format = entity.Privilege().Item2?.Delete ?? string.Format($@"{Lang.Delete} {{0}}", entity.Humanize().Pluralize());
				break;
			default:
				// Only Read, Write and Delete have wording; any other action throws.
				throw new ArgumentOutOfRangeException(nameof(entityAction), entityAction, null);
		}

		return new Error(string.Format(allow, format).Sentencize()) {
			Status = HttpStatusCode.Forbidden
		};
	}

	/// <summary>
	/// Requires write on School, then denies write for every listed staff privilege not owned by the
	/// current account. Each Deny call runs its own guards and its result isn't returned.
	/// </summary>
	public async Task<IActionResult> Reset(long schoolId, CancellationToken token) {
		try {
			var accountId = _account.Id;
			await EnsureCanWrite<School>(schoolId, token);
			var privileges = await Privileges(schoolId).ToListAsync(token);

			// Role-derived entries have no Staff, so this filter skips them.
			foreach (var privilege in privileges.Where(e => e.Staff != null && e.Staff.AccountId != accountId))
				await Deny(privilege.StaffId ?? (long)Indentifier.Id.Empty, privilege.Entity, EntityAction.Write, token);

			return Ok();
		}
		catch (Exception exception) {
			return new Error(exception);
		}
	}


	/// <summary>
	/// Lists the distinct account ids with a live row granting the action in the school. Because
	/// &amp;&amp; binds tighter than ||, the read branch is (Read &amp;&amp; CanRead) || CanWrite,
	/// so write holders are included for either action.
	/// </summary>
	public async Task<List<long>> Accounts(long? schoolId, EntityKind entityKind, EntityAction entityAction,
		CancellationToken token) {
		var now = DateTimeOffset.UtcNow;
		return await _repository.Value.Of<Privilege>(true).Where(e =>
				e.Staff.SchoolId == schoolId && e.Entity == entityKind &&
				e.DeletedOn == null && (e.ExpiresOn == null || e.ExpiresOn > now) &&
				((entityAction == EntityAction.Write && e.CanWrite) ||
				 (entityAction == EntityAction.Read && e.CanRead || e.CanWrite))).Select(e => e.Staff.AccountId)
			.Distinct().ToListAsync(token);
	}

	/// <summary>
	/// Throws Forbidden when the repository query finds no one in the school holding the action on
	/// the entity.
	/// </summary>
	public async Task EnsureAtLeastOneUser(EntityKind entity, EntityAction entityAction, long schoolId, CancellationToken token) {
		if (await _repository.Value.Set().AnyAsync(schoolId, entity, entityAction, token))
			return;

		throw new Error(string.Format(Lang.AuthorizationService_EThe_system_requires_at_least_one_account_with_privilege_to__0___1__,
			entityAction.Humanize(), entity)) {
			Status = HttpStatusCode.Forbidden
		};
	}
}
