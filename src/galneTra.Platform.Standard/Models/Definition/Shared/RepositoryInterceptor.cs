/*
 * Base class of per-entity hooks for add, update and delete, each receiving event args that carry
 * the entity and its repository. Every hook returns an already completed task, so a subclass
 * overrides only the hooks it needs and can record an abort through the args' Abort methods.
 */
using galneTra.Platform.Standard.Constructs.API;
using System.Threading.Tasks;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

public abstract class RepositoryInterceptor<TEntity>(Constructs.Types.Factory factory) : BaseAPI(factory) where TEntity : class, Models.Entities.IRootEntity, Models.Entities.IHaveId
{
    public virtual Task BeforeAdd(RepositoryInterceptorEventArgs<TEntity> arg,CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public virtual Task BeforeUpdate(RepositoryInterceptorEventArgs<TEntity> arg, CancellationToken token)
    {
        return Task.CompletedTask;
    }

    public virtual Task BeforeDelete(RepositoryInterceptorEventArgs<TEntity> arg, CancellationToken token)
    {
        return Task.CompletedTask;
    }
}
