/*
 * Event data handed to repository interceptors: the entity, its repository, and an optional error
 * whose presence marks the operation as aborted. Each Abort overload replaces any earlier error,
 * so the last call wins.
 */
using galneTra.Platform.Standard.Models.Entities;
using Microsoft.AspNetCore.Mvc;

namespace galneTra.Platform.Standard.Models.Definition.Shared;

public class RepositoryInterceptorEventArgs<TEntity>(IRepository<TEntity> repository, TEntity entity) : EventArgs
    where TEntity : class, IRootEntity, IHaveId
{
    /// <summary>
    /// Used when Abort receives a null error or exception: a localized message with HTTP 412
    /// Precondition Failed.
    /// </summary>
    private readonly Error _defaultError = new Error(Lang.Operation_aborted_)
    {
        Status=System.Net.HttpStatusCode.PreconditionFailed
    };
    public TEntity Entity { get; private set; } = entity;
    public IRepository<TEntity> Repository { get; private set; } = repository;
    public Error? Error { get; private set; }

    public bool Aborted => Error is not null;

    public void Abort(Error? error = default)
    {
        Error = error ?? _defaultError;
    }

    public void Abort(Exception? error = default)
    {
        Error = error is not null ? new Error(error) : _defaultError;
    }

    public void Abort(string title, string? detail= default)
    {
        Error = new Error(title, detail);
    }

    public void Abort(IActionResult actionResult)
    {
        Error = new Error(actionResult);
    }
}
