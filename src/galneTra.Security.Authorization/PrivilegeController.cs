/*
 * Reads, grants, revokes and lists the privileges a staff member holds on entity kinds within a
 * school. Update and Delete first load the target staff record. They then look up a staff record
 * for the calling account in that same school. For privileges not marked System, they also check
 * write access to Privilege in that school before delegating to the authorization service. Query
 * streams one summary per fixed workspace, merging the staff member's stored privileges with the
 * entity kinds each space defines.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using galneTra.Data.Standard;
using galneTra.Platform.Extensions;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Hr;
using galneTra.Platform.Models.Security.Authorization;
using galneTra.Platform.Models.Security.Authorization.Definition;
using galneTra.Platform.Models.Security.Authorization.Enums;
using galneTra.Platform.Models.Security.Identity.Definition;
using galneTra.Platform.Models.Shared;
using galneTra.Platform.Standard.Constructs;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.Platform.ViewModels.Security.Privileges;
using galneTra.Platform.ViewModels.Security.Privileges.Forms;
using galneTra.Security.Standard;
using Microsoft.AspNetCore.Mvc;
using Humanizer;

namespace galneTra.Security.Authorization;

public class PrivilegeController : GenericController
{
    private readonly IAccount             _account;
    private readonly AuthzService         _authz;
    private readonly IAccountService      _identity;
    private readonly Repository<Privilege> _repository;

    public PrivilegeController
    (
        Factory factory
    ) : base(factory)
    {
        _repository = factory.New<Repository<Privilege>>();
        _identity   = factory.New<IAccountService>();
        _authz      = factory.New<AuthzService>();
        _account    = factory.New<IAccount>();
    }

    public async Task<IActionResult> Update
    (
        Id                staffId,
        EntityKind        entityKind,
        bool              canRead,
        bool              canWrite,
        CancellationToken token
    ) {
        var staff = await _repository
                           .Of<Staff>(enforcePrivacyProtection: true)
                           .FirstAsync(key: staffId, token: token)
                       ;

        // The result is discarded. The lookup pairs the current account with the target's school,
        // so it must follow the first lookup, which supplies staff.SchoolId.
        await _repository
             .Of<Staff>(enforcePrivacyProtection: true)
             .FirstAsync(e => e.AccountId == _account.Id 
                           && e.SchoolId  == staff.SchoolId
                           , token: token)
             ;
        
        // Item2 of the tuple is the privilege definition for the kind. A null value means the kind
        // has no definition, and the request ends with an error instead of changing anything.
        var privilegeAttribute = entityKind.Privilege()
                                           .Item2;
        
        if (privilegeAttribute == null)
            return Error(string.Format(Lang.Allow__0__has_no_privilege_definition_, entityKind));

        // Kinds whose definition is marked System skip the write check on Privilege for the
        // school.
        if (!privilegeAttribute.System)
            await _authz.EnsureCanWrite<Privilege>(staff.SchoolId, token);

        // Write wins over read. canWrite grants Update whatever canRead is, and otherwise canRead
        // grants Read. With both false, Read is denied; for example, canRead=false and
        // canWrite=false calls Deny with EntityAction.Read.
        var privilege = canWrite ? await _authz
                                        .Allow(staffId, entityKind, EntityAction.Update, token)
                                        .Throw()
                    : canRead  ? await _authz
                                       .Allow(staffId, entityKind, EntityAction.Read, token)
                                       .Throw()
                               : await _authz
                                       .Deny(staffId, entityKind, EntityAction.Read, token)
                                       .Throw()
            ;

        // The model reports a single level. For canRead=true and canWrite=true it returns
        // CanRead=false and CanWrite=true. Id is null when the result carries no Privilege.
        return Ok(new PrivilegeModel
                  {
                      Id     = privilege.Get<Privilege>()?.Id,
                      StaffId = staffId,
                      Entity = entityKind,
                      CanRead = !canWrite && canRead,
                      CanWrite = canWrite
                  });
    }

    public async Task<PrivilegeModel> Get
    (
        Id                staffId,
        EntityKind        entityKind,
        EntityAction      entityAction,
        CancellationToken token
    ) {
        // Delegates the lookup for one staff member, kind and action to the authorization service
        // and maps whatever it returns.
        var entity = await _authz.Get(staffId, entityKind, entityAction, token)
                   ;

        return Map<PrivilegeModel>(entity);
    }

    public async IAsyncEnumerable<SpaceModel> Query
    (
        Id                                      staffId,
        [FromQuery] QueryFilter?                queryFilter = default,
        [EnumeratorCancellation] CancellationToken token    = default
    ) {
        var staff = await _repository.Of<Staff>(enforcePrivacyProtection: true)
                                     .WithLazyLoading()
                                     .FirstAsync(key: staffId, token: token)
                       ;

        var isActive = await _identity.IsActive(staff.AccountId, token)
                       ;

        // An inactive account yields no spaces, so callers get an empty stream rather than an
        // error.
        if(!isActive)
            yield break;
        
        // Stored privileges are materialized once and reused for every space below.
        var privileges = await _authz.Privileges(staff.AccountId, staff.SchoolId, token)
                                     .ToListAsync(token)
                                     ;
        var spaces = new[]
        {
            UxSpace.Finance,
            UxSpace.Library,
            UxSpace.NetworkInfrastructure,
            UxSpace.Operations,
            UxSpace.Sales,
            UxSpace.Student,
        };
        
        foreach (var space in spaces)
        {
            var entityPrivilege = _authz.Privileges(space)
                                        .ToList()
                                        ;
            
            // Space-level CanRead comes from a stored privilege whose Entity equals the EntityKind
            // parsed from the space's name. Each listed UxSpace name must therefore also exist in
            // EntityKind for Enum.Parse to succeed. A missing privilege reads as false.
            yield return new SpaceModel
            {
                SchoolId    = staff.SchoolId,
                StaffId     = staffId,
                Name        = space.Humanize(),
                Description = space.Description(),
                Space       = space,
                CanRead     = privileges.FirstOrDefault(v => v.Entity == Enum.Parse<EntityKind>(space.ToString()))
                                        ?.CanRead 
                          ?? false
                ,
                Privileges = entityPrivilege
                            .Select(e =>
                             {
                                 // Kinds with no stored privilege get a new Privilege with default
                                 // flags, so every kind the space defines is listed. The later
                                 // Distinct keeps one entry per Entity.
                                 var privilege = privileges.FirstOrDefault(v => v.Entity == e.Entity)
                                              ?? new Privilege {Entity = e.Entity};
                                 // This sets StaffId on stored instances as well as new ones, so
                                 // every mapped model carries the requested staff id.
                                 privilege.StaffId = staffId;
                                 return privilege;
                             })
                            .Distinct(e => e.Entity)
                            .Select(e => Map<PrivilegeModel>(e))
                            .ToObservableCollection()
            };
        }
    }

    public async Task<IActionResult> Delete
    (
        Id                staffId,
        EntityKind        entityKind,
        EntityAction      entityAction,
        CancellationToken token
    ) {
        var staff = await _repository
                           .Of<Staff>(enforcePrivacyProtection: true)
                           .FirstAsync(key: staffId, token: token)
                       ;

        await _repository
             .Of<Staff>(enforcePrivacyProtection: true)
             .FirstAsync(e => e.AccountId == _account.Id 
                           && e.SchoolId  == staff.SchoolId
                           , token: token)
             ;

        // A kind with no definition yields null here, and the null-conditional comparison sends it
        // into the write check rather than returning an error as Update does.
        if (entityKind.Privilege().Item2?.System != true)
            await _authz.EnsureCanWrite<Privilege>(staff.SchoolId, token);

        // Revokes exactly the given action, unlike Update, which picks the action from its flags.
        return await _authz.Deny(staffId, entityKind, entityAction, token);
    }
}
