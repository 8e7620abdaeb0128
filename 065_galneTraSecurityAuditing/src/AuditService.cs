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
using SortOrder = galneTra.Platform.Standard.Models.SortOrder;

namespace galneTra.Security.Auditing;

public class AuditService : BaseAPI
{
    // Constructor
    public AuditService(Factory factory) : base(factory)
    {
        // The context comes from the factory, not from injection, and lives as long as this scoped
        // service.
        _db = factory.New<DbContext>();
    }

    // _auditable
    private readonly DbContext _db;
    /// <summary>
    /// The assembly scan runs once, on first use, and its result is reused for the lifetime of this
    /// instance.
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
        // Empty account ids are dropped before the query; if none remain, filtering falls back to
        // entities alone.
        var accountIds = queryFilter.AccountIds.Where(e => e.NotEmpty()).Select(e => (long) e).ToArray();
        var entities = queryFilter.Entities;

        // With accounts and entities both given, a row must match both; with only one given, only
        // that one is used; with both empty, no row matches.
        await foreach (var operation in 
                       _db.Set<AuditTrail>()
                          .Where(e => 
                              ((entities.Length <= 0)  &&  accountIds.Contains(e.AccountId)) || 
                               ((accountIds.Length <= 0) && entities.Contains(e.ReferencedEntity)) ||
                              (accountIds.Contains(e.AccountId) && entities.Contains(e.ReferencedEntity)))
                          .Include(e => e.Operation)
                          .ApplySearch(queryFilter)
                          .Paginate(queryFilter)
                          .AsAsyncEnumerable().WithCancellation(token))
        {
            yield return operation;
        }
    }

    /// <summary>
    /// Each pair is a pluralised, title-cased label with the raw type name as its value.
    /// </summary>
    public IEnumerable<KeyValuePair<string, string>> Entities()
    {
        return Auditables().Select(a =>
                               new KeyValuePair<string, string>(a.Name.Pluralize(true).Titleize(),
                                   a.Name));
    }
    #nullable restore

    public IEnumerable<Type> Auditables() => _auditables.Value;
}
