/*
 * Reads stored AuditTrail rows back through a DbContext obtained from the factory. Get filters by
 * account ids and entity kinds with no organization scope. GetActions and Count share Of, which
 * scopes results to the page's organization, an optional account list and an optional action, then
 * applies the search filter. Entities and Auditables list the types marked with
 * AuditableAttribute, found by one lazy scan of the default load context.
 */
using galneTra.Platform.Models.Organizations;
using galneTra.Platform.Models.Security.Auditing;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Security;
using galneTra.Platform.Standard.Models.Identifier;
using Humanizer;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Security.Auditing;

public class AuditService : BaseAPI
{
    // Constructor
    public AuditService(Factory factory) : base(factory)
    {
        // One context is held for the instance's lifetime and shared by every query this service
        // issues.
        _db = factory.New<DbContext>();
    }

    // _auditable
    private readonly DbContext _db;
    /// <summary>
    /// The scan runs at most once per service instance, on the first Auditables call, because the
    /// Lazy is an instance field.
    /// </summary>
    private readonly Lazy<HashSet<Type>> _auditables = new(() =>
        AssemblyLoadContext.Default
                           .GetTypesWithAttribute<AuditableAttribute>()
                           .ToHashSet());

    // Accessor methods

    #nullable disable
    public async IAsyncEnumerable<AuditTrail> Get<TSearchFilter>(
        TSearchFilter queryFilter,
        [EnumeratorCancellation] CancellationToken token) where TSearchFilter : SearchFilter
    {
        // Empty ids are dropped, and the rest are cast to long? to match the nullable AccountId
        // column.
        var accountIds = queryFilter.Ids.Where(e => e.NotEmpty()).Select(e => (long?) (long) e).ToArray();
        var entities = queryFilter.Entities.Select(e => (EntityKind)e).ToArray();

        // With entities empty, only account ids match; with ids empty, only entity kinds match;
        // with both present, both must match. With both empty, no row matches. For example, ids
        // [4] and no entities returns every trail of account 4.
        await foreach (var operation in 
                       _db.Set<AuditTrail>()
                          .Where(e => 
                              ((entities.Length <= 0)  &&  accountIds.Contains(e.AccountId)) || 
                               ((accountIds.Length <= 0) && entities.Contains(e.Operation.Entity)) ||
                              (accountIds.Contains(e.AccountId) && entities.Contains(e.Operation.Entity)))
                          .Include(e => e.Operation)
                          .ApplySearch(queryFilter)
                          .Paginate(queryFilter)
                          .AsAsyncEnumerable().WithCancellation(token))
        {
            yield return operation;
        }
    }

    public IEnumerable<KeyValuePair<string, string>> Entities()
    {
        // The key is a display label: Humanizer turns a type named PurchaseOrder into "Purchase
        // Orders", while the value keeps the raw type name.
        return Auditables().Select(a =>
                               new KeyValuePair<string, string>(a.Name.Pluralize(true).Titleize(),
                                   a.Name));
    }

    /// <summary>
    /// The organization's trails of the accounts in Ids (all accounts when empty), newest first, up to now.
    /// </summary>
    public async IAsyncEnumerable<AuditTrail> GetActions(SearchFilter queryFilter, Page page, DateTimeOffset now,
        [EnumeratorCancellation] CancellationToken token)
    {
        // Trails stamped after now are excluded, and the rest are ordered newest first before
        // pagination, so pages stay stable against later inserts.
        await foreach (var trail in Of(queryFilter, page, queryFilter.Action)
                          .Where(e => e.CreatedOn <= now)
                          .OrderByDescending(e => e.CreatedOn)
                          .Paginate(queryFilter)
                          .AsAsyncEnumerable().WithCancellation(token))
        {
            yield return trail;
        }
    }

    /// <summary>
    /// This count uses the same Of filters but has no cutoff date and no pagination. An explicit
    /// action overrides the filter's own action.
    /// </summary>
    public Task<int> Count(SearchFilter queryFilter, Page page, CancellationToken token, EntityAction? action = null) =>
        Of(queryFilter, page, action ?? queryFilter.Action).CountAsync(token);

    /// <summary>
    /// An empty account list means all accounts, and a null action means any action. The
    /// organization filter always applies.
    /// </summary>
    private IQueryable<AuditTrail> Of(SearchFilter queryFilter, Page page, EntityAction? action)
    {
        var accountIds = queryFilter.Ids.Where(e => e.NotEmpty()).Select(e => (long?) (long) e).ToArray();

        return _db.Set<AuditTrail>()
                  .Include(e => e.Operation)
                  .Where(e => e.OrganizationId == page.OrganizationId)
                  .Where(e => accountIds.Length == 0 || accountIds.Contains(e.AccountId))
                  .Where(e => action == null || e.Operation.Action == action)
                  .ApplySearch(queryFilter);
    }
    #nullable restore

    public IEnumerable<Type> Auditables() => _auditables.Value;
}
