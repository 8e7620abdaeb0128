/*
 * Hands out new long identifiers asynchronously for an entity given by type, generic argument or
 * instance. It also builds number strings of a given size, 8 by default.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;

using System.Threading.Tasks;
using System.Threading;
using galneTra.Platform.Standard.Models.Entities;


namespace galneTra.Platform.Models.Security.Authorization.Definition;
public interface IIdGenerator
{
    Task<long> Next(Type entity, CancellationToken token);
    Task<long> Next<TEntity>(CancellationToken token) where TEntity : class, IRootEntity;
    Task<long> Next(IRootEntity rootEntity, CancellationToken token);
    string GenerateNumber(int size = 8);
}
