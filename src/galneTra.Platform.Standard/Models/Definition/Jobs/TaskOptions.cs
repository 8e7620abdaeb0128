using Cronos;
using System.Globalization;

namespace galneTra.Platform.Standard.Models.Definition.Jobs;

/// <summary>
/// Provides configuration options for enqueuing and executing tasks.
/// </summary>
/// <remarks>Use TaskOptions to control scheduling, delays, timeouts, retry behavior, and error handling when enqueuing
/// tasks. Setting these options allows for flexible task execution patterns, such as delayed or timed retries
/// and named tasks for easier management.</remarks>
public record TaskOptions
{
    /// <summary>
    /// Gets or sets the cron expression that determines the recurring schedule for the current task.
    /// </summary>
    /// <remarks>The cron expression specifies the intervals at which the target task should run. Cron
    /// expressions typically consist of five or six space-separated fields representing minute, hour, day of month,
    /// month, day of week, and optionally year. For example, "0 0 * * *" schedules the action to run every day at
    /// midnight.</remarks>
    internal string CronExpression { get; set; }
    /// <summary>
    /// This tells the cron parser how many fields to expect. WithCron and the Every helpers assign
    /// it, and it defaults to the first enum member until one of them runs.
    /// </summary>
    internal CronFormat CronFormat { get; set; }

    /// <summary>
    /// This marks a task that is queued as the follow-on of another task rather than started on its
    /// own.
    /// </summary>
    internal bool IsContinuationTask { get; set; }

    /// <summary>
    /// Gets or sets the amount of time to wait before the job is started.
    /// </summary>
    internal TimeSpan? Delay { get; set; }

    /// <summary>
    /// Gets or sets the number of Retries allowed before failing.
    /// </summary>
    internal int? RetryCount { get; set; }
    
    /// <summary>
    /// Gets or sets the name of the task.
    /// </summary>
    internal string Name { get; set; }

    /// <summary>
    /// Gets or sets the cancellation token associated with this task.
    /// </summary>
    internal CancellationToken? CancellationToken { get; set; }

    /// <summary>
    /// Gets or sets the culture to use in the thread
    /// </summary>
    internal CultureInfo CultureInfo { get; set; }

    /// <summary>
    /// Gets or sets the amount of time to wait before a timeout occurs.
    /// </summary>
    internal TimeSpan? Timeout { get; set; }

    /// <summary>
    /// Gets or sets the date and time at which the job execution should start.
    /// </summary>
    internal DateTimeOffset? StartOnValue { get; set; }

    /// <summary>
    /// Gets or sets the date and time after which a task is considered expired.
    /// </summary>
    internal DateTimeOffset? EndsOnValue { get; set; }

    /// <summary>
    /// Gets or sets the AccountId associated with the task.
    /// </summary>
    internal long? AccountId { get; set; }

    /// <summary>
    /// Gets or sets the action to execute if an error occurs during task processing.
    /// </summary>
    internal Action<Exception> OnErrorValue { get; set; }

    /// <summary>
    /// Initializes a new instance of the TaskOptions class with default settings.
    /// </summary>
    /// <remarks>By default, the CultureInfo is set to the current UI culture. This is useful for tasks that
    /// involve formatting or parsing values according to localization settings. Call additional methods to customize
    /// further options for task execution.</remarks>
    public TaskOptions()
    {
        // The culture is captured when the options object is created, not when the task runs, so
        // it reflects the thread that built the options.
        CultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
    }

    /// <summary>
    /// Sets the name of the job in the current context.
    /// </summary>
    /// <param name="name">The name to assign to the job.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the specified name.</returns>
    public TaskOptions Named(string name)
    {
        Name = name;
        return this;
    }
    /// <summary>
    /// Sets the delay before the job is started.
    /// </summary>
    /// <param name="delay">The amount of time to wait before the job starts.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the updated start delay.</returns>
    public TaskOptions WithDelay(TimeSpan? delay)
    {
        Delay = delay;
        return this;
    }

    /// <summary>
    /// Sets the maximum allowable execution time for the job.
    /// </summary>
    /// <param name="timeout">The timeout duration to apply to the job.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the updated timeout value.</returns>
    public TaskOptions WithTimeout(TimeSpan? timeout)
    {
        Timeout = timeout;
        return this;
    }

    /// <summary>
    /// Sets the date and time at which the job should begin execution.
    /// </summary>
    /// <param name="startOn">The date and time to start the job. Specify a value to schedule execution for a future time.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the updated execution schedule.</returns>
    public TaskOptions StartOn(DateTimeOffset? startOn)
    {
        StartOnValue = startOn;
        return this;
    }

    /// <summary>
    /// Sets the date and time after which the job should end.
    /// </summary>
    /// <param name="endsOn">The end date and time for the job, or null to indicate that the job has no end time.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the updated end date and time.</returns>
    public TaskOptions Until(DateTimeOffset? endsOn)
    {
        EndsOnValue = endsOn;
        return this;
    }

    /// <summary>
    /// Sets the maximum number of retry attempts for the operation.
    /// </summary>
    /// <param name="retryCount">The maximum number of retries to perform. Specify <see langword="null"/> to use the default retry behavior.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the updated retry count.</returns>
    public TaskOptions MaxRetries(int? retryCount)
    {
        RetryCount = retryCount;
        return this;
    }

    /// <summary>
    /// Sets the cancellation token for the task.
    /// </summary>
    /// <param name="cancellationToken">The cancellation token to use, or <see langword="null"/> for none.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the specified cancellation token set.</returns>
    public TaskOptions WithCancellationToken(CancellationToken? cancellationToken)
    {
        CancellationToken = cancellationToken;
        return this;
    }

    /// <summary>
    /// Sets the culture information to use for the current thread operations.
    /// </summary>
    /// <param name="cultureInfo">The culture information to apply to the current thread.</param>
    /// <returns>The current instance of <see cref="TaskOptions"/> with the specified culture set.</returns>
    public TaskOptions WithCulture(CultureInfo cultureInfo)
    {
        // Null is stored as given. TaskContext then replaces it with the current UI culture when
        // the context is built.
        CultureInfo = cultureInfo;
        return this;
    }

    /// <summary>
    /// Sets the handler to invoke when an error occurs.
    /// </summary>
    /// <param name="onError">An action that handles exceptions that occur. The action receives the exception instance as its parameter.
    /// Specify <see langword="null"/> to clear any existing error handler.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the error handler configured.</returns>
    public TaskOptions OnError(Action<Exception> onError)
    {
        // This holds a single handler. A later call replaces the earlier one instead of adding to
        // it.
        OnErrorValue = onError;
        return this;
    }

    /// <summary>
    /// Sets the cron expression that determines the recurring schedule for the job execution.
    /// </summary>
    /// <param name="cronExpression">A string representing the cron schedule using the standard five or six field format.</param>
    /// <param name="cronFormat">Specifies the cron format.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance, to allow for method chaining.</returns>
    public TaskOptions WithCron(string cronExpression, CronFormat cronFormat = CronFormat.Standard)
    {
        // Standard is the default, so a six-field expression with seconds needs
        // CronFormat.IncludeSeconds passed explicitly.
        CronExpression = cronExpression;
        CronFormat = cronFormat;
        return this;
    }

    /// <summary>
    /// Configures the job to run at a regular interval in seconds.
    /// </summary>
    /// <param name="interval">The number of seconds between job executions. The default is 1 second.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the scheduling configuration applied.</returns>
    public TaskOptions EverySeconds(int interval = 1)
    {
        CronExpression = $"*/{interval} * * * * *";
        CronFormat = CronFormat.IncludeSeconds;
        return this;
    }

    /// <summary>
    /// Configures the job to run at a regular interval in minutes.
    /// </summary>
    /// <param name="interval">The number of minutes between job executions. The default is 1 minute.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the scheduling configuration applied.</returns>
    public TaskOptions EveryMinute(int interval = 1)
    {
        // This sets CronFormat to Standard and writes a five-field expression. EveryMinute(15)
        // fires at minutes 0, 15, 30 and 45.
        CronExpression = $"*/{interval} * * * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    /// <summary>
    /// Configures the job to run at a regular interval in hours.
    /// </summary>
    /// <param name="interval">The number of hours between job executions. Must be a positive integer.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the scheduling configuration applied.</returns>
    public TaskOptions EveryHour(int interval = 1)
    {
        // The minute is fixed at 0. EveryHour(6) fires at 00:00, 06:00, 12:00 and 18:00.
        // CronFormat is set to Standard.
        CronExpression = $"0 */{interval} * * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    /// <summary>
    /// Configures the job to run at regular daily intervals.
    /// </summary>
    /// <param name="interval">The number of days between job executions. The default is 1.</param>
    /// <returns>The current <see cref="TaskOptions"/> instance with the scheduling configuration applied.</returns>
    public TaskOptions EveryDay(int interval = 1)
    {
        // The day step restarts each month. EveryDay(10) fires on days 1, 11, 21 and 31.
        // CronFormat is set to Standard.
        CronExpression = $"0 0 */{interval} * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    /// <summary>
    /// Configures the job to run every Monday at midnight.
    /// </summary>
    /// <returns>The current <see cref="TaskOptions"/> instance configured to execute on Mondays only</returns>
    public TaskOptions EveryMonday()
    {
        CronExpression = "0 0 * * MON"; // Runs every Monday at midnight
        CronFormat = CronFormat.Standard;
        return this;
    }

    /// <summary>
    /// Configures the job to run at midnight on the first day of each month.
    /// </summary>
    /// <returns>The current <see cref="TaskOptions"/> instance with the scheduling configured to run monthly.</returns>
    public TaskOptions EveryMonth()
    {
        CronExpression = "0 0 1 * *"; // Runs midnight day1 of every month  
        CronFormat = CronFormat.Standard;
        return this;
    }

    /// <summary>
    /// Configures the job to run on the first day of every year at midnight.
    /// </summary>
    /// <returns>The current <see cref="TaskOptions"/> instance configured to run annually at midnight January 1</returns>
    public TaskOptions EveryYear()
    {
        CronExpression = "0 0 1 1 *"; //Runs at midnight Jan 1
        CronFormat = CronFormat.Standard;
        return this;
    }
}
