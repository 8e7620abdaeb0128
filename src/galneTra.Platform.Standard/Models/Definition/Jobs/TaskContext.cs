namespace galneTra.Platform.Standard.Models.Definition.Jobs;

/// <summary>
/// Represents a context for enqueuing and managing tasks in a task queue, including scheduling and ordering.
/// </summary>
/// <remarks>Instances of TaskContext hold a queued task together with its options and the task that follows it,
/// allowing tasks to be chained in sequence within a queue.</remarks>
public record TaskContext
{
    /// <summary>
    /// A context built this way holds no task and no options. Both stay null, so code reading them
    /// must allow for that.
    /// </summary>
    internal TaskContext(ITaskQueue queue)
    {
        ArgumentNullException.ThrowIfNull(queue, nameof(queue));
        this.Queue = queue;
    }

    /// <summary>
    /// All three arguments are required. Each one is checked before anything is assigned, so a
    /// failed check leaves no half-built context.
    /// </summary>
    internal TaskContext(ITaskQueue queue, Func<IServiceProvider, CancellationToken, Task> task, TaskOptions options)
    {
        ArgumentNullException.ThrowIfNull(queue, nameof(queue));
        ArgumentNullException.ThrowIfNull(task, nameof(task));
        ArgumentNullException.ThrowIfNull(options, nameof(options));
        this.Queue = queue;
        this.Task = task;
        this.Options = options;

        // The TaskOptions constructor already sets a culture, so this only takes effect after
        // WithCulture(null). It falls back to the UI culture of the thread that builds the
        // context.
        options.CultureInfo ??= System.Globalization.CultureInfo.CurrentUICulture;
    }

    internal ITaskQueue Queue { get; }
    internal Func<IServiceProvider, CancellationToken, Task> Task { get; }
    internal TaskOptions Options { get; }
    /// <summary>
    /// This points to the task that runs after this one, forming a singly linked chain within the
    /// queue. Null marks the end of the chain.
    /// </summary>
    internal TaskContext NextTask { get; set; }
}
