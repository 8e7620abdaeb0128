/*
 * Stores method calls as background-job rows and hands them back out for execution. The Enqueue
 * overloads capture a call expression, and SaveTask turns its type, method, generic arguments and
 * evaluated argument values into a BackgroundJob. Pull polls the database, claims a due job by
 * adding an Accepted Operation to its history, and yields it. ExecuteAsync rebuilds the arguments,
 * resolves the method by reflection and invokes it, and UpdateEntry records the outcome on the
 * newest history entry. Claims are serialized by a per-instance lock, and Pull's wait between
 * polls can be cut short through a replaceable cancellation source.
 */
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Definitions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Security;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Models.Platform.Jobs;
using galneTra.Platform.Models.Communication;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Constructs.Types;

namespace galneTra.Platform.Jobs.Jobs;
/// <summary>
/// BaseAPI supplies the _factory and _logger that every database and logging step here goes
/// through.
/// </summary>
internal class JobQueue : BaseAPI, IJobQueue
{
    /// <summary>
    /// Null when the factory has no account registered; SaveTask then records the platform
    /// account's id as the job's creator.
    /// </summary>
    private readonly IAccount? _account;
    private readonly JobsSetting _jobsSetting;
    private readonly MachineSetting _machineSetting;
    /// <summary>
    /// One lock object shared by every Pull loop running on this instance; pulls on other JobQueue
    /// instances are not ordered by it.
    /// </summary>
    private readonly AsyncLock _asyncLock = new();    
    private readonly IMaintenanceService _maintenance;
    private readonly Settings _settings;
    /// <summary>
    /// Linked into Pull's wait between polls, so cancelling it ends the current wait early; Pull
    /// then resets or replaces it so later waits run their full interval.
    /// </summary>
    private CancellationTokenSource _pullingCancellationTokenSource = new CancellationTokenSource();

    public JobQueue(Settings settings, Factory factory, JobsSetting jobsSetting, IMaintenanceService maintenance, MachineSetting machineSetting) : base(factory)
    {
        this._settings = settings;
        this._jobsSetting = jobsSetting;
        this._maintenance = maintenance;
        this._machineSetting = machineSetting;
        this._account = factory.NewOrDefault<IAccount>();
    }

    /// <summary>
    /// Re-schedules an existing job row instead of creating one. Without an options delegate the
    /// job only becomes due now; with one, each option that is set overwrites the stored value and
    /// each unset option keeps it. Failures, including an unknown id, are logged and returned
    /// inside the JobContext instead of being thrown.
    /// </summary>
    public async Task<JobContext> Enqueue(
        long taskId,
        Action<JobOptions>? options = default)
    {
        var jobOptions = new JobOptions();
        try
        {
            // The scoped repository is disposed when the method ends, after the update has been
            // awaited.
            await using var repository = _factory.NewScoped<IRepository<BackgroundJob>>();

            // Its Token bounds both the lookup and the update; the using disposes it when the
            // method returns.
            using var token = this._jobsSetting.ThirtySeconds;

            var utcNow = DateTimeOffset.UtcNow;
            // The Error thrown for a missing id is caught below and becomes a failed JobContext.
            var taskEntry = await repository.WithTracking().FirstOrDefaultAsync(taskId, token.Token) ?? throw new Error($"Task with id {taskId} not found.");
            if (options == default)
            {
                // Only StartOn changes in this branch, so the stored delay, cron expression, tags
                // and other settings stay as they were.
                taskEntry.StartOn = utcNow;
            }
            else
            {
                // Every option left null falls back to the stored value through the ?? operators
                // below.
                options(jobOptions);
                taskEntry.Name = jobOptions.Name ?? taskEntry.Name;
                taskEntry.Description = jobOptions.Description ?? taskEntry.Description;
                taskEntry.Priority = jobOptions.Priority ?? taskEntry.Priority;
                taskEntry.Timeout = jobOptions.Timeout ?? taskEntry.Timeout;
                taskEntry.Delay = jobOptions.Delay ?? taskEntry.Delay;
                taskEntry.CronExpression = jobOptions.CronExpression ?? taskEntry.CronExpression;
                taskEntry.StartOn = jobOptions.StartOnValue ?? taskEntry.StartOn;
                taskEntry.EndsOn = jobOptions.EndsOnValue ?? taskEntry.EndsOn;
                taskEntry.RetryCount = jobOptions.RetryCount ?? taskEntry.RetryCount;
                taskEntry.Tags = jobOptions.Tags ?? taskEntry.Tags;
            }
            taskEntry.PreviousBackgroundJobId = taskId;

            await repository.UpdateAsync(taskEntry, token.Token);

            // With no options delegate the context carries a fresh, empty JobOptions, since
            // jobOptions is never filled.
            return new JobContext(this, jobOptions, taskId, default);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to enqueue task {TaskId}", taskId);
            return new JobContext(this, jobOptions, ex);
        }
    }

    /// <summary>
    /// Every Enqueue overload needs only the lambda's body, which must be a method call; SaveTask
    /// stores its method and argument expressions. A body of any other shape becomes null and
    /// SaveTask throws ArgumentNullException.
    /// </summary>
    public Task<JobContext> Enqueue(
        Expression<Action> task,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(task, nameof(task));
        return SaveTask(task.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// The builder is invoked once with placeholder arguments only to obtain the expression; the
    /// ActionState argument inside it is recognized by type in SaveTask and replaced at run time.
    /// </summary>
    Task<JobContext> IJobQueue.Enqueue(
        Func<ActionState, Expression<Action>> exp,
        Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default!)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// The default token passed here is only a placeholder; SaveTask stores a default token, and
    /// ExecuteAsync passes the runner's token in its place.
    /// </summary>
    public Task<JobContext> Enqueue(
        Func<CancellationToken, Expression<Action>> exp,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default)?.Body as MethodCallExpression, options);
    }

    Task<JobContext> IJobQueue.Enqueue(
        Func<CancellationToken, ActionState, Expression<Action>> exp,
        Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default, default)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// Same as the Action form, for calls that return a Task.
    /// </summary>
    public Task<JobContext> Enqueue(
        Expression<Func<Task>> task,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(task, nameof(task));
        return SaveTask(task.Body as MethodCallExpression, options);
    }

    Task<JobContext> IJobQueue.Enqueue(Expression<Func<ActionState, Task>> task, Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(task, nameof(task));
        return SaveTask(task.Body as MethodCallExpression, options);
    }

    public Task<JobContext> Enqueue(
        Func<CancellationToken, Expression<Func<Task>>> exp,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(CancellationToken.None)?.Body as MethodCallExpression, options);
    }

    Task<JobContext> IJobQueue.Enqueue(Func<CancellationToken, ActionState, Expression<Func<Task>>> exp,
        Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(CancellationToken.None, default)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// The service is passed as default while the expression is built. SaveTask never reads the
    /// call's target object, so ExecuteAsync later creates an instance from the method's type.
    /// </summary>
    public Task<JobContext> Enqueue<TService>(
        Func<TService?, CancellationToken, Expression<Func<Task>>> exp,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default, CancellationToken.None)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// The Operation placeholder is null here; at run time ExecuteAsync passes this job's newest
    /// history entry instead.
    /// </summary>
    public Task<JobContext> Enqueue<TService>(
        Func<TService?, Operation?, CancellationToken, Expression<Func<Task>>> exp,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default, null, CancellationToken.None)?.Body as MethodCallExpression, options);

    }

    Task<JobContext> IJobQueue.Enqueue<TService>(Func<TService, CancellationToken, ActionState, Expression<Func<Task>>> exp,
        Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(default!, CancellationToken.None, default)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// Unlike the other overloads, a real provider from the factory is passed while building the
    /// expression. SaveTask still stores IServiceProvider arguments as null, and a fresh provider
    /// is supplied at execution.
    /// </summary>
    public Task<JobContext> Enqueue(
        Func<IServiceProvider, CancellationToken, Expression<Func<Task>>> exp,
        Action<JobOptions>? options = default)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(_factory.New<IServiceProvider>(), CancellationToken.None)?.Body as MethodCallExpression, options);
    }

    Task<JobContext> IJobQueue.Enqueue(
        Func<IServiceProvider, CancellationToken, ActionState, Expression<Func<Task>>> exp,
        Action<JobOptions>? options)
    {
        ArgumentNullException.ThrowIfNull(exp, nameof(exp));
        return SaveTask(exp(_factory.New<IServiceProvider>(), CancellationToken.None, default)?.Body as MethodCallExpression, options);
    }

    /// <summary>
    /// Builds one BackgroundJob from a method call and inserts it. Argument expressions are
    /// compiled and invoked here, so the stored values are those at enqueue time, saved as JSON.
    /// </summary>
    internal async Task<JobContext> SaveTask(
        MethodCallExpression? task,
        Action<JobOptions>? optionsAction)
    {
        ArgumentNullException.ThrowIfNull(task);

        var options = new JobOptions();
        // The options are filled before any field is read, so every field below sees the caller's
        // settings. Without a Name, a call to Send declared on Mailer is named "Mailer.Send".
        optionsAction?.Invoke(options);

        // Parameters are zipped with the call's arguments, and the index from Select becomes
        // ListingOrder. For (int count, CancellationToken ct) called as (5, token), entry 0 holds
        // the JSON 5 and entry 1 a serialized default token, which ExecuteAsync swaps for the live
        // one. Generic arguments are stored the same way, by assembly and full type name.
        BackgroundJob job = new BackgroundJob()
        {
            Name = options.Name ?? $"{task.Method.DeclaringType?.Name}.{task.Method.Name}",
            Description = options.Description,
            Priority = options.Priority,
            Delay = options.Delay,
            CreatedBy = _account?.Id ?? IAccount.Platform.Id,
            MethodName = task.Method.Name,
            CronExpression = options.CronExpression,
            IsRecurring = options.CronExpression?.NotEmpty() == true,
            Tags = options.Tags,
            Timeout = options.Timeout,
            // A job without a start is due now (after its delay), or at its cron's next occurrence,
            // since Pull only takes jobs whose StartOn comes before the next poll.
            StartOn = options.StartOnValue ?? (options.CronExpression?.NotEmpty() == true
                ? (DateTimeOffset?)Cronos.CronExpression.Parse(options.CronExpression).GetNextOccurrence(DateTime.UtcNow)
                : DateTimeOffset.UtcNow.Add(options.Delay ?? TimeSpan.Zero)),
            EndsOn = options.EndsOnValue,
            AssemblyName = task.Method.ReflectedType?.Assembly.GetName().Name!,
            TypeName = task.Method.ReflectedType!.FullName,
            RetryCount = options.RetryCount,
            FirstCronJobId = options.FirstCronJobId,
            PreviousBackgroundJobId = options.PreviousJobId,
            RemoveOnceCompleted = options.RemoveOnceCompleted,
            Culture = CultureInfo.CurrentCulture is not null
                ? new CulturePreference(CultureInfo.CurrentCulture.Name)
                : null,
            MethodParameters = new(task.Method.GetParameters()
                .Zip(task.Arguments.Select(exp => exp.Type switch
                {
                    var type when type == typeof(Operation) => null,
                    var type when type == typeof(CancellationToken) => (object)default(CancellationToken),
                    var type when type == typeof(ActionState) => default(ActionState),
                    var type when type == typeof(IServiceProvider) => null,
                    _ => Expression.Lambda(exp).Compile().DynamicInvoke()
                }))
                .Select(ToDbObject)
                .ToList()),
            MethodGenericArguments = new(task.Method.GetGenericArguments().Select((exp, index) =>
                new DbObject
                {
                    AssemblyName = exp.Assembly.GetName().Name,
                    TypeName = exp.FullName,
                    ListingOrder = index
                }).ToList())
        };

        // The row is inserted only after the job is fully built, so a failing argument evaluation
        // or an unsupported parameter leaves nothing in the database.
        await using var repository = _factory.NewScoped<IRepository<BackgroundJob>>();

        using var token = this._jobsSetting.ThirtySeconds;

        await repository.AddAsync(job, token.Token);

        return new JobContext(this, options, job.Id, default);

    }

    /// <summary>
    /// An async stream that loops until the token is cancelled. Each round claims at most one due
    /// job, yields it, and then waits one pull interval (one minute by default) before polling
    /// again.
    /// </summary>
    internal async IAsyncEnumerable<BackgroundJob> Pull([EnumeratorCancellation] CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            // retryCount counts the attempts the retry policy has made; it is used only in the
            // warning log.
            var (task, retryCount) = (default((BackgroundJob?, Operation?)), 0);
            try
            {
                // The whole query-and-claim sequence runs inside the retry policy, so a transient
                // failure repeats the round from the query rather than only the save.
                await _jobsSetting.RetryPolicy.ExecuteAsync(async () =>
                {
                    // Querying and recording the start under the lock keeps two pulls on this queue
                    // from claiming the same job.
                    await using var disposable = await _asyncLock.LockAsync(cancellationToken);
                    // Each attempt uses a new scoped context that is disposed when the attempt
                    // ends, so no tracked entities carry over between retries.
                    await using var dbContext = this._factory.NewScoped<DbContext>();
                    dbContext.ChangeTracker.AutoDetectChangesEnabled = true;
                    dbContext.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
                    var utcNow = DateTimeOffset.UtcNow;
                    // A look-ahead window: with the default one-minute interval, a job due 30
                    // seconds from now is taken this round, because the next poll would come after
                    // it was already due.
                    var nextPull = utcNow.Add(this._jobsSetting.PullInterval ?? TimeSpan.FromMinutes(1));
                    ++retryCount;

                    // Candidates are ordered by ascending Priority, then by StartOn. Each comes
                    // with its newest history entry, which the check below uses to decide whether
                    // the job is free.
                    var dueJobs = await dbContext.Set<BackgroundJob>().Where(e => e.StartOn < nextPull && (e.EndsOn == null || e.EndsOn >= utcNow))
                        // A run the runner recorded as Succeeded or Failed ends the job; an interrupted one is taken again after its timeout.
                        .Where(e => !e.History.Where(v => v.StartOn > e.StartOn).Any(v => v.State == ActionState.Succeeded || v.State == ActionState.Failed))
                        .OrderBy(e => e.Priority).ThenBy(e => e.StartOn).Select(e => new { Entry = e, Operation = e.History.OrderByDescending(v => v.StartOn).FirstOrDefault() }).ToListAsync(cancellationToken);

                    // A job without tags fits any runner, while a tagged job fits only when every
                    // one of its tags is in this runner's Tags. For example, with a 5-minute
                    // timeout and a last run that started 6 minutes ago, 6 > 5, so the job is
                    // taken again. A job without its own Timeout uses the runner's.
                    task = dueJobs.Select(v => (v.Entry, v.Operation))
                        .Where(v => v.Entry.Tags.IsEmpty() || (v.Entry.Tags ?? new List<string>()).All(tag => _jobsSetting.Tags.Contains(tag)))
                        .FirstOrDefault(v => v.Operation is null || utcNow - v.Operation.StartOn > (v.Entry.Timeout ?? _jobsSetting.Timeout));
                    // The new Accepted entry, dated now, becomes the job's newest history entry,
                    // so later rounds skip the job until its timeout has passed again.
                    if (task.Item1 is not null)
                    {
                        var lastOperation = new Operation
                        {
                            Entity = nameof(BackgroundJob),
                            RunnerEntryId = this._jobsSetting.Id,
                            Name = this._machineSetting.Name,
                            Description = task.Item1.Name,
                            EntityId = task.Item1.Id,
                            Action = EntityAction.Execute,
                            State = ActionState.Accepted,
                            StartOn = utcNow,
                            CreatedBy = task.Item1.CreatedBy,
                            EditedBy = task.Item1.EditedBy
                        };
                        dbContext.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
                        dbContext.ChangeTracker.AutoDetectChangesEnabled = true;
                        await dbContext.Set<Operation>().AddAsync(lastOperation, cancellationToken);
                        // The operation is tied to the job only through the BackgroundJobId shadow
                        // property set here; the initializer above sets no link to the job.
                        _ = dbContext.Entry(lastOperation).Property("BackgroundJobId").CurrentValue = task.Item1.Id;
                        _ = dbContext.Entry(lastOperation).Property("BackgroundJobId").IsModified = true;
                        _ = await dbContext.SaveChangesAsync(cancellationToken);
                    }
                });
            }
            catch (Exception ex)
            {
                // Once retries are exhausted, the round is logged and skipped; the stream does not
                // end.
                _logger.LogWarning(ex, $"Error while pulling task from database {ex.Message} after {retryCount} retries.");
                // Clears any job chosen before the failure, so a failed round yields nothing.
                task.Item1 = default;
            }

            if (task.Item1 is not null)
            {
                // The job is yielded after the lock has been released inside the lambda, so the
                // consumer's work never holds the lock.
                yield return task.Item1;
            }

            try
            {
                // Linking both tokens lets either the caller's cancellation or the queue's own
                // source end the wait; the exception that ends it is swallowed below.
                using var _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, this._pullingCancellationTokenSource.Token);
                await Task.Delay(this._jobsSetting.PullInterval ?? TimeSpan.FromMinutes(1), _cancellationTokenSource.Token);
            }
            catch
            { }
            finally
            {
                try
                {
                    // A source left cancelled would cut every later wait short, so it is reset, or
                    // disposed and replaced when TryReset fails.
                    if (this._pullingCancellationTokenSource.Token.IsCancellationRequested)
                    {
                        if (!this._pullingCancellationTokenSource.TryReset())
                        {
                            this._pullingCancellationTokenSource.Dispose();
                            this._pullingCancellationTokenSource = new CancellationTokenSource();
                        }
                    }
                }
                catch { }
            }

        }
    }

    /// <summary>
    /// Turns one parameter and value pair into a stored argument, with i becoming ListingOrder so
    /// ExecuteAsync can restore the order. Out, by-ref, delegate and expression parameters throw
    /// NotSupportedException, which stops SaveTask before anything is saved.
    /// </summary>
    private DbObject ToDbObject((ParameterInfo Parameter, object? Value) tuple, int i)
    {
        var (parameter, value) = tuple;
        if (parameter.IsOut)
        {
            throw new NotSupportedException("Output parameters are not supported.");
        }

        if (parameter.ParameterType.IsByRef)
        {
            throw new NotSupportedException("Parameters, passed by reference, are not supported.");
        }

        var typeInfo = parameter.ParameterType.GetTypeInfo();
        if (typeInfo.IsSubclassOf(typeof(Delegate)) || typeInfo.IsSubclassOf(typeof(Expression)))
        {
            throw new NotSupportedException("Anonymous functions, delegates and lambda expressions aren't supported.");
        }

        // The declared parameter type is recorded, not the runtime type of the value. The value is
        // serialized with the same JsonSetting that ExecuteAsync uses to read it back.
        return new DbObject
        {
            AssemblyName = parameter.ParameterType.Assembly.GetName().Name,
            TypeName = parameter.ParameterType.FullName,
            Value = JsonSerializer.Serialize(value, this._settings.JsonSetting),
            ListingOrder = i
        };
    }

    /// <summary>
    /// Runs one pulled job. It rebuilds parameter types and values from the stored entries,
    /// resolves the type and method by reflection, applies the stored culture, then awaits the
    /// call. Failures while resolving the assembly, type or method delete the job and return
    /// normally, while exceptions from the method itself propagate.
    /// </summary>
    internal async Task ExecuteAsync(BackgroundJob backgroundJob, CancellationToken token)
    {
        var method = default(MethodInfo?);
        // Set just before the call, so the filtered catches below act only on errors raised while
        // resolving the job, never on errors from the job's own code.
        var invoking = false;

        try
        {
            // Placeholder types are matched by full name and mapped to fixed types; every other
            // entry resolves through its own Type().
            var parameterTypes = backgroundJob.MethodParameters
                .OrderBy(e => e.ListingOrder)
                .Select(e => e.TypeName switch
                {
                    var name when name == typeof(Operation).FullName => typeof(Operation),
                    var name when name == typeof(JobContext).FullName => typeof(JobContext),
                    var name when name == typeof(IServiceProvider).FullName => typeof(IServiceProvider),
                    var name when name == typeof(ActionState).FullName => typeof(ActionState),
                    var name when name == typeof(CancellationToken).FullName => typeof(CancellationToken),
                    _ => e.Type()
                })
                .ToArray();

            ActionState actionState = default;
            // Queried only when a parameter needs it: the state of the newest history entry, by
            // CreatedOn, of the job named by PreviousBackgroundJobId. When no such row exists it
            // stays default.
            if (parameterTypes.Any(e => e == typeof(ActionState)))
            {
                await using var dbContext = this._factory.NewScoped<DbContext>();
                actionState = await dbContext.Set<BackgroundJob>()
                .Where(v => v.Id == backgroundJob.PreviousBackgroundJobId)
                .Select(v => v.History
                .OrderByDescending(c => c.CreatedOn)
                .FirstOrDefault()!.State)
                    .FirstOrDefaultAsync(token);
            }

            Operation? operation = default;
            // Queried only when a parameter needs it: this job's newest history entry, ordered by
            // CreatedOn.
            if (parameterTypes.Any(e => e == typeof(Operation)))
            {
                await using var dbContext = this._factory.NewScoped<DbContext>();
                operation = await dbContext.Set<BackgroundJob>()
                .Where(v => v.Id == backgroundJob.Id)
                .Select(v => v.History
                .OrderByDescending(c => c.CreatedOn)
                .FirstOrDefault()!)
                    .FirstOrDefaultAsync(token);
            }

            // Values follow the same ListingOrder as parameterTypes, so the two arrays line up.
            // Placeholders get live values here (a new provider, the state and operation loaded
            // above, and the runner's token), and every other entry is deserialized from its JSON.
            var parameters = backgroundJob.MethodParameters
                .OrderBy(e => e.ListingOrder)
                .Select(e => e.TypeName switch
                {
                    var name when name == typeof(IServiceProvider).FullName => this._factory.New<IServiceProvider>(),
                    var name when name == typeof(ActionState).FullName => actionState,
                    var name when name == typeof(Operation).FullName => operation,
                    var name when name == typeof(CancellationToken).FullName => token,
                    _ => JsonSerializer.Deserialize(e.Value, e.Type(), this._settings.JsonSetting),

                })
                .ToArray();

            // A missing assembly makes Assembly.Load throw FileNotFoundException, and a missing
            // type throws AmbiguousMatchException; both lead to the job's removal below.
            var type = Assembly.Load(backgroundJob.AssemblyName)
                .GetType(backgroundJob.TypeName) ?? throw new AmbiguousMatchException($"Type {backgroundJob.TypeName} not found in assembly {backgroundJob.AssemblyName}");

            // A generic job takes the first method with the stored name and closes it over the
            // stored generic arguments in ListingOrder. A non-generic job is matched by name and
            // exact parameter types, so an overload with other parameter types is not chosen.
            method =
                backgroundJob.MethodGenericArguments.Any()
                    ? type.GetMethods((BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod))
                        .FirstOrDefault(e => e.Name == backgroundJob.MethodName)?
                            .MakeGenericMethod(backgroundJob.MethodGenericArguments
                                .OrderBy(e => e.ListingOrder)
                                .Select(e => e.Type())
                                .ToArray())
                        : type.GetMethod(backgroundJob.MethodName, (BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod), types: parameterTypes);

            if (method is null)
            {
                throw new AmbiguousMatchException($"Method {backgroundJob.MethodName} not found in {type.FullName}.");
            }

            // The culture captured at enqueue time is applied first. Without one,
            // Standard.Lang.Culture is used, and with neither the thread's culture is left
            // unchanged.
            if (backgroundJob.Culture?.Name?.NotEmpty() == true)
            {
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.CreateSpecificCulture(backgroundJob.Culture.Name);
            }
            else if (Standard.Lang.Culture is not null)
            {
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = Standard.Lang.Culture;
            }

            invoking = true;
            // Static methods are called without an instance; otherwise the factory creates a
            // scoped instance of the stored type.
            await method.InvokeAsync(method.IsStatic ? null : this._factory.NewScoped(type), parameters);
        }
        catch (AmbiguousMatchException) when (!invoking)
        { await RemoveJob(); }
        catch (FileNotFoundException) when (!invoking)
        { await RemoveJob(); }
        catch
        { throw; }

        // Deletes the job row, including a row hidden by query filters. Any failure here is
        // swallowed, so ExecuteAsync still returns normally.
        async Task RemoveJob()
        {
            try
            {
                await using var dbContext = this._factory.NewScoped<DbContext>();
                dbContext.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
                var entry = await dbContext.Set<BackgroundJob>()
                    .IgnoreQueryFilters()
                    .FirstOrDefaultAsync(e => e.Id == backgroundJob.Id, token);
                if (entry is not null)
                {
                    dbContext.Set<BackgroundJob>().Remove(entry);
                    await dbContext.SaveChangesAsync(token);
                }
            }
            catch
            { }
        }
    }

    /// <summary>
    /// Records the state (and the error, when there is one) of the job's latest run. With editedOn, the job
    /// must not have changed since it was pulled, so only one runner claims it.
    /// </summary>
    internal async Task<Microsoft.AspNetCore.Mvc.IActionResult> UpdateEntry(long id, ActionState state, Standard.Models.Error error, DateTimeOffset? editedOn, CancellationToken token)
    {
        await using var dbContext = this._factory.NewScoped<DbContext>();
        dbContext.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.TrackAll;
        // History is loaded with the job so that its newest entry can be changed in the same save.
        var job = await dbContext.Set<BackgroundJob>().Include(e => e.History).FirstOrDefaultAsync(e => e.Id == id, token);
        if (job is null)
            return new Standard.Models.Error($"Task with id {id} not found.") { Status = System.Net.HttpStatusCode.NotFound };
        // A null editedOn skips this check. A runner holding an older EditedOn gets Conflict once
        // another update has moved the value forward.
        if (editedOn is not null && job.EditedOn != editedOn)
            return new Standard.Models.Error($"Task with id {id} was changed by another runner.") { Status = System.Net.HttpStatusCode.Conflict };

        // Only the newest entry by StartOn is updated, and earlier runs keep their states; a job
        // with no history only has EditedOn changed.
        var operation = job.History.OrderByDescending(e => e.StartOn).FirstOrDefault();
        if (operation is not null)
        {
            operation.State = state;
            // A reference comparison: only the shared Error.Ok instance counts as no error, so any
            // other Error instance is stored, even one with the same content.
            if (!ReferenceEquals(error, Standard.Models.Error.Ok))
                operation.Error = error;
        }
        // Bumping EditedOn on every update makes a later call that passes the old value fail with
        // Conflict.
        job.EditedOn = DateTimeOffset.UtcNow;
        await dbContext.SaveChangesAsync(token);
        return Standard.Models.Error.Ok;
    }

    /// <summary>
    /// Delegates to the maintenance service's startup wait, bounded by the configured StartupWait.
    /// </summary>
    internal Task WaitStartup()
    {
        return this._maintenance.WaitStartup(this._jobsSetting.StartupWait);
    }

    internal async Task Cleanup(CancellationToken token)
    {
    }
}
