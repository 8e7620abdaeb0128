/*
 * Fans operations out to subscribers on one background thread. Push adds an operation to an
 * unbounded blocking queue, and the thread started in the constructor takes operations in order
 * and runs each registered action whose predicate matches. Subscriptions share one dictionary,
 * keyed either by a predicate's hash code as a string or by a caller-given identifier. Each On
 * overload returns a Disposable that removes its entry. DisposeAsync completes the queue and waits
 * for the thread unless called from it, then nulls the fields so later calls throw
 * ObjectDisposedException.
 */
using System.Runtime.CompilerServices;
using Microsoft.Extensions.Logging.Abstractions;

namespace galneTra.Communication.Standard;

using Microsoft.Extensions.Logging;
using ConversionExtensions = galneTra.Platform.Standard.Extensions.ConversionExtensions;
using EmptyExtensions = galneTra.Platform.Standard.Extensions.EmptyExtensions;
using Id = galneTra.Platform.Standard.Models.Identifier.Id;

using System.Collections.Concurrent;
using galneTra.Platform.Standard.Constructs.Types;
using galneTra.Platform.Standard.Models.Processing;
using Entities = galneTra.Platform.Standard.Models.Entities;

public class OperationHub : IAsyncDisposable
{
    private readonly ILogger<OperationHub> _logger;
    private Thread _thread;
    private BlockingCollection<OperationArg> _ops = [];
    private ConcurrentDictionary<string, (Func<OperationArg, bool>, Action<OperationArg>)> _subscribers = [];

    public OperationHub(ILogger<OperationHub> logger)
    {
        _logger = logger;
        // Subscribers run later than Push and on this thread; being a background thread, it does
        // not keep the process alive on exit.
        _thread = new Thread(Dequeue)
        {
            IsBackground = true,
            Priority = ThreadPriority.Lowest,
            Name = nameof(OperationHub)
        };
        _thread.Start();
    }

    public bool Push(OperationArg operationArg)
    {
        EnsureNotDisposed();
        return _ops.TryAdd(operationArg);
    }

    public Disposable On(Func<OperationArg, bool> predicate, Action<OperationArg> action)
    {
        // Add returns false when the hub is disposed, an argument is null or the key cannot be
        // replaced; those errors are logged rather than thrown, and the caller gets
        // Disposable.Empty.
        var added = Add(predicate, action);
        if (!added)
        {
            return Disposable.Empty;
        }

        return new Disposable(() => Remove(predicate));
    }

    public OperationHubContext On(Func<OperationArg, bool> predicate) =>
        new(operationHub: this, predicate);

    public Disposable On(Action<OperationArg> action) => 
        On(_ => action is not null, action);
    
    public Disposable On(Entities.EntityKind entity, Action<OperationArg> action) => 
        On(o => o.Entity == entity, action);

    public Disposable On(EntityAction entityAction, Action<OperationArg> action) => 
        On(o => o.Action == entityAction, action);

    public Disposable On(
        Entities.EntityKind entity,
        EntityAction entityAction,
        Action<OperationArg> action) =>
        On(o => o.Entity == entity && o.Action == entityAction, action);

    public Disposable On<TEntity>(Action<(Id Id, EntityAction Action)> action)
        where TEntity : class, Entities.IHaveId<Id>
    {
        var entityKind = ConversionExtensions.Kind(typeof(TEntity));
        // The entity kind comes from TEntity's type, and the subscriber receives the operation's
        // EntityId cast to Id together with its action.
        return On(o => o.Entity == entityKind, o => action((Id: (Id)o.EntityId!, o.Action)));
    }

    public Disposable On<TEntity>(Action<(long? Id, EntityAction Action)> action)
        where TEntity : class, Entities.IHaveId
    {
        var entityKind = ConversionExtensions.Kind(typeof(TEntity));
        return On(o => o.Entity == entityKind, o => action((o.EntityId, o.Action)));
    }

    public Disposable On<TEntity>(string subscriptionIdentifier, Action<(Id Id, EntityAction Action)> action)
        where TEntity : class, Entities.IHaveId<Id>
    {
        var entityKind = ConversionExtensions.Kind(typeof(TEntity));
        return On(subscriptionIdentifier, o => o.Entity == entityKind, o => action((Id: (Id)o.EntityId!, o.Action)));
    }

    public Disposable On(string subscriptionIdentifier, Func<OperationArg, bool> predicate, Action<OperationArg> action)
    {
        // Unlike the predicate-keyed path, null arguments or a disposed hub throw here, and an
        // existing subscription with the same identifier is replaced.
        Add(subscriptionIdentifier, predicate, action);
        return new Disposable(() => Remove(subscriptionIdentifier));
    }

    /// <summary>
    /// Removes every subscription but leaves the queue and thread running, so operations queued
    /// afterwards are taken and dropped until someone subscribes again.
    /// </summary>
    public void Clear() => _subscribers.Clear();

    public async ValueTask DisposeAsync()
    {
        _ops.CompleteAdding();
        // A subscriber disposing the hub runs on the hub thread, and joining that thread from
        // itself would never return, so the join is skipped there.
        if (Thread.CurrentThread != _thread)
        {
            _thread.Join();
        }
        _subscribers.Clear();
        _ops.Dispose();
        _subscribers = null!;
        _ops = null!;
        _thread = null!;
    }

    private void Dequeue()
    {
        // The null-conditional check ends the loop once disposal has nulled the fields: with _ops
        // null, !_ops?.IsCompleted is null and null == true is false.
        while (!_ops?.IsCompleted == true && _subscribers != null)
        {
            try
            {
                // Blocks until an operation arrives or the queue is completed and empty. A
                // throwing predicate is not caught inside, so the outer catch logs it, that
                // operation's remaining subscribers are skipped and the while loop resumes
                // consuming.
                foreach (var o in _ops!.GetConsumingEnumerable())
                {
                    if (_subscribers.IsEmpty)
                    {
                        continue;
                    }

                    foreach (var (predicate, action) in _subscribers.Select(by => by.Value))
                    {
                        if (!predicate(o))
                        {
                            continue;
                        }

                        // A failing action is logged and passed to the operation's OnError, and
                        // dispatch continues with the next subscriber.
                        try
                        {
                            action(o);
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, $"Error in {nameof(OperationHub)}.{nameof(Dequeue)}()");

                            o.OnError?.Invoke(e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Error in {nameof(OperationHub)}.{nameof(Dequeue)}()");
            }
        }
    }

    private void EnsureNotDisposed()
    {
        if (_subscribers == null)
        {
            throw new ObjectDisposedException(nameof(OperationHub));
        }

        if (_ops == null)
        {
            throw new ObjectDisposedException(nameof(OperationHub));
        }
    }

    private bool Add(Func<OperationArg, bool> predicate, Action<OperationArg> action)
    {
        try
        {
            EnsureNotDisposed();

            ArgumentNullException.ThrowIfNull(predicate);
            ArgumentNullException.ThrowIfNull(action);

            // Because the key is the hash code, a second predicate with the same hash code takes
            // over the first one's slot, and disposing either removes whichever is stored.
            var key = predicate.GetHashCode().ToString();
            if (_subscribers.TryAdd(key, (predicate, action)))
            {
                return true;
            }

            // The key is taken, so the old entry is swapped for this one and the newest
            // subscription wins; if another thread removes or re-adds the key in between, the
            // attempt is not retried and false is returned.
            if (_subscribers.TryRemove(key, out _))
            {
                return _subscribers.TryAdd(key, (predicate, action));
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, $"Error in {nameof(OperationHub)}.{nameof(Add)}()");
        }

        return false;
    }

    private bool Remove(Func<OperationArg, bool> predicate)
    {
        EnsureNotDisposed();

        var key = predicate.GetHashCode().ToString();
        return _subscribers.TryRemove(key, out _);
    }

    private void Add(string subscriptionIdentifier, Func<OperationArg, bool> predicate, Action<OperationArg> action)
    {
        EnsureNotDisposed();

        ArgumentNullException.ThrowIfNull(subscriptionIdentifier);
        ArgumentNullException.ThrowIfNull(predicate);
        ArgumentNullException.ThrowIfNull(action);

        _subscribers.AddOrUpdate(subscriptionIdentifier, (predicate, action), (_, _) => (predicate, action));
    }

    private bool Remove(string subscriptionIdentifier)
    {
        EnsureNotDisposed();
        // Returns true without removing anything when EmptyExtensions.IsEmpty holds for the
        // identifier.
        return EmptyExtensions.IsEmpty(subscriptionIdentifier) || _subscribers.TryRemove(subscriptionIdentifier, out _);
    }
}
