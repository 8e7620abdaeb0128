/*
 * Serves a caller's audit trail over HTTP in four forms: a grouped dictionary, a stream of
 * actions, a count, and the filter options. Each reading endpoint first resolves which staff
 * account and organization the search concerns. It then runs the read check, and only then asks
 * AuditService for actions, using a Page built from the caller's account id and that organization.
 * The read check may fill the filter's Ids, so it must run before the service reads the filter.
 * Items are mapped to ActionModel through the base controller's Map, and the action kind is copied
 * from each item's Operation.
 */
#pragma warning disable CA1062

using System.Runtime.CompilerServices;
using galneTra.Platform.Models.Security.Auditing.Enumerations;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Processing;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace galneTra.Security.Auditing;

public class AuditController : Platform.Standard.Constructs.API.GenericController
{
    private readonly AuditService _audit;
    private readonly IRepository<Platform.Models.Security.Auditing.AuditTrail> _repository;

    private readonly Security.Standard.IAuthzService _authz;

    private readonly Security.Standard.IAccountService _accounts;


    public AuditController(AuditService audit, Platform.Standard.Constructs.Types.Factory factory,
        IRepository<Platform.Models.Security.Auditing.AuditTrail> repository, Security.Standard.IAuthzService authz,
        Security.Standard.IAccountService accounts) : base(factory)
    {
        _audit = audit;
        _repository = repository;
        _authz = authz;
        _accounts = accounts;
    }

    public async Task<IActionResult> Dictionary([FromQuery] SearchFilter queryFilter, CancellationToken token)
    {
        var staff = await AccountOrganization(queryFilter, token);
        await EnsureCanRead(queryFilter, token, staff.Item1, staff.Item2);
        // Page pairs the caller's own account id, not the resolved staff account id, with the
        // resolved organization.
        var page = new Page(base._account.Id, staff.Item2);
        var values = await _audit.GetActions(queryFilter, page, DateTimeOffset.UtcNow, token).ToListAsync(token);
        // Outer keys are the entity names in title case. Each inner dictionary regroups one outer
        // group by that same entity, so it holds a single entry. That entry's list runs from
        // newest to oldest CreatedOn, and each mapped model is copied with Action taken from its
        // operation.
        var dictionary = values.GroupBy(action => action.Operation.Entity).SelectMany(e =>
            new
                Dictionary<string, Dictionary<EntityKind, List<Platform.ViewModels.Communication.Notifications.ActionModel>>> {
                    {
                        e.Key.Humanize(Humanizer.LetterCasing.Title),
                        e.GroupBy(c => c.Operation.Entity)
                            .SelectMany(r => new Dictionary<EntityKind, List<Platform.ViewModels.Communication.Notifications.ActionModel>>
                            {
                                {
                                    r.Key, r.OrderByDescending(v => v.CreatedOn)
                                        .Select(v => Map<Platform.ViewModels.Communication.Notifications.ActionModel>(v) with { Action = v.Operation.Action })
                                        .ToList()
                                }
                            }).ToDictionary(c => c.Key, v => v.Value)
                    }
                }).ToDictionary(c => c.Key, v => v.Value);
        return OkAt(dictionary);
    }


    [ProducesResponseType(200, Type = typeof(List<Platform.ViewModels.Communication.Notifications.ActionModel>))]
    public async IAsyncEnumerable<Platform.ViewModels.Communication.Notifications.ActionModel> Query(
        [FromQuery] SearchFilter queryFilter, [EnumeratorCancellation] CancellationToken token)
    {
        var staff = await AccountOrganization(queryFilter, token);
        await EnsureCanRead(queryFilter, token, staff.Item1, staff.Item2);
        var page = new Page(_account.Id, staff.Item2);
        // Each action is mapped as it streams, so results reach the client before the whole query
        // finishes. The trail's operation (entity, action, dates, author) travels in ActionModel.Operation.
        await foreach (var item in _audit.GetActions(queryFilter, page, DateTimeOffset.UtcNow, token))
        {
            var model = Map<Platform.ViewModels.Communication.Notifications.ActionModel>(item);
            model.Action = item.Operation.Action;
            yield return model;
        }
    }

    public async Task<object> Filters(CancellationToken token)
    {
        var staffAccount = await _accounts.Get(_account.Id, token);
        var filters = new List<Platform.Standard.Constructs.KeyValue<string, object>>
        {
            new(staffAccount.FirstName + " " + staffAccount.LastName, _account.Id)
        };
        // The filters list offers only the caller, labelled "FirstName LastName" and keyed by
        // account id. The fields list turns each entity pair from AuditService into a key/value
        // pair.
        return new { filters, fields = _audit.Entities().Select(e => new Platform.Standard.Constructs.KeyValue<string, string>(e.Key, e.Value)) };
    }

    [HttpGet]
    public async Task<int> Count([FromQuery] SearchFilter queryFilter, EntityAction? action, CancellationToken token)
    {
        var staff = await AccountOrganization(queryFilter, token);
        await EnsureCanRead(queryFilter, token, staff.Item1, staff.Item2);
        // The optional action is passed through to the service as the last argument of the count.
        return await _audit.Count(queryFilter, new Page(_account.Id, staff.Item2),
            token, action);
    }


    /// <summary>
    /// The staff account whose trail is read and its organization: the filter's staff member, else the caller's
    /// staff record in the filter's organization (the caller and that organization when it has none).
    /// </summary>
    private async Task<(long, long)> AccountOrganization(SearchFilter queryFilter, CancellationToken token)
    {
        // If StaffId is set, the match is on that staff id alone, and the caller and organization
        // filter are ignored. For example, with StaffId null, OrganizationId 7 and a caller who
        // holds a staff record there, the result is (that record's AccountId, 7). With no match it
        // is (caller id, 7). With both filters null and no record, it is (caller id, 0).
        long? staffId = queryFilter.StaffId, organizationId = queryFilter.OrganizationId, accountId = _account.Id;
        var staff = await _repository.Of<Platform.Models.Hr.Staff>(true)
            .Where(e => staffId != null ? e.Id == staffId : e.AccountId == accountId && (organizationId == null || e.OrganizationId == organizationId))
            .Select(e => new { e.AccountId, e.OrganizationId })
            .FirstOrDefaultAsync(token);

        return staff is null ? (_account.Id, organizationId ?? 0) : (staff.AccountId, staff.OrganizationId);
    }

    private async Task EnsureCanRead(SearchFilter queryFilter, CancellationToken token,
        long staffAccountId, long staffOrganizationId)
    {
        // An empty Ids list is replaced by the resolved staff account id. This change stays on the
        // filter object that the endpoints then hand to AuditService.
        if (queryFilter.Ids.Length == 0)
            queryFilter.Ids = [(Id)staffAccountId];

        // Ids equal to the caller's own account skip the check. Any other id calls the
        // authorization service's read check for AuditTrail in the resolved organization.
        foreach (var id in queryFilter.Ids)
            if (id != (Id)_account.Id)
                await
                    _authz.EnsureCanRead<Platform.Models.Security.Auditing.AuditTrail>(staffOrganizationId, null,
                        token);
    }
}
