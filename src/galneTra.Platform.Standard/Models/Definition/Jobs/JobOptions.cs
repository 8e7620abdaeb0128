using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Standard.Models.Definition.Jobs;

/// <summary>
/// Represents configuration options for scheduling and executing jobs.
/// </summary>
/// <remarks>Use this class to specify job execution parameters such as naming, scheduling, retry policies, and
/// priority. All properties are optional except where otherwise specified. Jobs can be scheduled to run after a delay,
/// on a cron schedule, or until a certain date. Task priority may influence execution order when multiple jobs are
/// queued.</remarks>
public record JobOptions
{
    /// <summary>
    /// Links this job to the one it follows. Only code in this assembly can set it, and none of the
    /// fluent methods below touch it.
    /// </summary>
    internal long? PreviousJobId { get; set; }

    /// <summary>
    /// Gets or sets the name of the job.
    /// </summary>
    internal string Name { get; private protected set; }

    /// <summary>
    /// Gets or sets the unique or user-visible number assigned to this job.
    /// </summary>
    internal string Number { get; private protected set; }

    /// <summary>
    /// Gets or sets a description of the job.
    /// </summary>
    internal string Description { get; private protected set; }

    /// <summary>
    /// Gets or sets the cron expression that schedules the job.
    /// </summary>
    /// <remarks>The cron expression determines the recurring schedule on which the target task will be executed.
    /// Cron expressions typically consist of five or six space-separated fields representing minute, hour, day of
    /// month, month, day of week, and optionally year. For example, "0 0 * * *" schedules the job to run every day at
    /// midnight.</remarks>
    internal string CronExpression { get; private protected set; }

    /// <summary>
    /// Gets or sets the amount of time to wait before the job is started.
    /// </summary>
    internal TimeSpan? Delay { get; private protected set; }

    /// <summary>
    /// Gets or sets the amount of time to wait before a timeout occurs.
    /// </summary>
    internal TimeSpan? Timeout { get; private protected set; }

    /// <summary>
    /// Gets or sets the date and time at which the job execution should start.
    /// </summary>
    internal DateTimeOffset? StartOnValue { get; private protected set; }

    /// <summary>
    /// Gets or sets the date and time after which a task is considered expired.
    /// </summary>
    internal DateTimeOffset? EndsOnValue { get; private protected set; }

    /// <summary>
    /// Gets or sets the priority level for the job.
    /// </summary>
    internal ActionPriority? Priority { get; private protected set; }

    /// <summary>
    /// Gets or sets the maximum number of retried allowable for this job
    /// </summary>
    internal int? RetryCount { get; private protected set; }

    /// <summary>
    /// Gets or sets the collection of tags associated with this job.
    /// </summary>
    internal List<string> Tags { get; private protected set; }

    internal long? FirstCronJobId { get; private protected set; }

    internal bool RemoveOnceCompleted { get; private protected set; }

    /// <summary>
    /// Sets the name of the job in the current context.
    /// </summary>
    /// <param name="name">The name to assign to the job.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified name.</returns>
    public JobOptions Named(string name)
    {
        // Each setter overwrites the earlier value, so the last call in a chain wins. Null is
        // stored as given.
        Name = name;
        return this;
    }

    /// <summary>
    /// Sets the unique or user-visible number for the job.
    /// </summary>
    /// <param name="number">The identifier to assign to the job.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified number set.</returns>
    public JobOptions WithNumber(string number)
    {
        Number = number;
        return this;
    }

    /// <summary>
    /// Sets the unique or user-visible number for the job using the specified item's type name and identifier.
    /// </summary>
    /// <param name="item">The item for which to generate the job number. The item's type name is used as prefix, and its identifier is appended
    /// to form the job number.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the number set based on the provided item.</returns>
    public JobOptions WithNumber<TItem>(TItem item) where TItem : IHaveId
    {
        // This uses the generic type argument, not the runtime type. A Student with Id 42 gives
        // "Student-42", but the same object passed as a base type gives that base type's name.
        Number = $"{typeof(TItem).Name}-{item.Id}";
        return this;
    }

    /// <summary>
    /// Sets the unique or user-visible number for the job from the specified numeric value.
    /// </summary>
    /// <param name="number">The number to assign to the job.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified number set.</returns>
    public JobOptions WithNumber(int number)
    {
        // The value is formatted with the current culture, so the stored number text follows the
        // culture of the calling thread.
        Number = number.ToString();
        return this;
    }

    /// <summary>
    /// Sets the unique or user-visible number for the job from the specified numeric value.
    /// </summary>
    /// <param name="number">The number to assign to the job.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified number set.</returns>
    public JobOptions WithNumber(long number)
    {
        // This is the same conversion as the int overload, for identifiers that exceed the int
        // range.
        Number = number.ToString();
        return this;
    }
    /// <summary>
    /// Sets the description for the job using the specified value.
    /// </summary>
    /// <param name="description">The description to assign to the job. Can be null or empty if not required.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated description.</returns>
    public JobOptions WithDescription(string description)
    {
        Description = description;
        return this;
    }

    /// <summary>
    /// Sets the delay before the job is started.
    /// </summary>
    /// <param name="delay">The amount of time to wait before the job starts.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated start delay.</returns>
    public JobOptions WithDelay(TimeSpan? delay)
    {
        // Null clears any delay set earlier in the chain.
        Delay = delay;
        return this;
    }

    /// <summary>
    /// Sets the maximum allowable execution time for the job.
    /// </summary>
    /// <param name="timeout">The timeout duration to apply to the job.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated timeout value.</returns>
    public JobOptions WithTimeout(TimeSpan? timeout)
    {
        // Null clears any timeout set earlier in the chain.
        Timeout = timeout;
        return this;
    }

    /// <summary>
    /// Sets the date and time at which the job should begin execution.
    /// </summary>
    /// <param name="startOn">The date and time to start the job. Specify a value to schedule execution for a future time.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated execution schedule.</returns>
    public JobOptions StartOn(DateTimeOffset? startOn)
    {
        // The offset is kept, so the start instant stays the same whatever time zone the value was
        // built in.
        StartOnValue = startOn;
        return this;
    }

    /// <summary>
    /// Sets the date and time at which the job should end.
    /// </summary>
    /// <param name="endsOn">The end date and time for the job, or null to indicate that the job has no end time.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated end date and time.</returns>
    internal JobOptions EndsOn(DateTimeOffset? endsOn)
    {
        // This writes the same property as Until. The two differ only in visibility: this one is
        // internal and Until is public.
        EndsOnValue = endsOn;
        return this;
    }

    /// <summary>
    /// Sets the till date and time configuration for the job using the specified value.
    /// </summary>
    /// <param name="endOn">The date and time at which the job should end, or <see langword="null"/> to indicate no end date.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated end date and time configuration.</returns>
    public JobOptions Until(DateTimeOffset? endOn)
    {
        // This shares EndsOnValue with EndsOn, so whichever of the two is called last decides the
        // end time.
        EndsOnValue = endOn;
        return this;
    }

    /// <summary>
    /// Sets the priority level for the job or action.
    /// </summary>
    /// <param name="priority">The priority to assign to the job. If specified, determines the scheduling priority relative to other jobs.
    /// Specify <see langword="null"/> to use the default priority.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated priority setting.</returns>
    public JobOptions WithPriority(ActionPriority? priority)
    {
        // Null is stored as given, leaving the choice of priority to whatever reads these options.
        Priority = priority;
        return this;
    }

    /// <summary>
    /// Sets the maximum number of retry attempts for the operation.
    /// </summary>
    /// <param name="retryCount">The maximum number of retries to perform. Specify <see langword="null"/> to use the default retry behavior.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the updated retry count.</returns>
    public JobOptions MaxRetries(int? retryCount)
    {
        // The value is not range-checked here. Zero and negative numbers are stored as given.
        RetryCount = retryCount;
        return this;
    }


    /// <summary>
    /// Sets the tags associated with the current instance.
    /// </summary>
    /// <param name="tags">An array of strings representing the tags to assign. Cannot be null.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified tags set.</returns>
    public JobOptions WithTags(params string[] tags)
    {
        // This replaces any tags added earlier through WithTag. The array is copied into a new
        // list, so changing the array later has no effect. A null array throws when ToList runs.
        Tags = tags.ToList();
        return this;
    }

    /// <summary>
    /// Adds a tag to the current collection of tags, creating the collection if needed.
    /// </summary>
    /// <param name="tag">The tag to add to the collection.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the specified tag added.</returns>
    public JobOptions WithTag(string tag)
    {
        // The list is created on first use. Tags stays null until WithTag or WithTags is called.
        // Duplicates are not filtered.
        Tags ??= new();
        Tags.Add(tag);
        return this;
    }

    /// <summary>
    /// Sets the cron expression that determines the recurring schedule for the job execution.
    /// </summary>
    /// <param name="cronExpression">A string representing the cron schedule using the standard five or six field format.</param>
    /// <returns>The current <see cref="JobOptions"/> instance, to allow for method chaining.</returns>
    public JobOptions WithCron(string cronExpression)
    {
        // The expression is not parsed here, so a malformed string goes unnoticed at this point.
        CronExpression = cronExpression;
        return this;
    }

    /// <summary>
    /// Configures the job to run at a regular interval in minutes.
    /// </summary>
    /// <param name="interval">The number of minutes between job executions. The default is 1 minute.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the scheduling configuration applied.</returns>
    public JobOptions EveryMinute(int interval = 1)
    {
        CronExpression = $"*/{interval} * * * *";
        return this;
    }

    /// <summary>
    /// Configures the job to run at a regular interval in hours.
    /// </summary>
    /// <param name="interval">The number of hours between job executions. Must be a positive integer.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the scheduling configuration applied.</returns>
    public JobOptions EveryHour(int interval = 1)
    {
        CronExpression = $"0 */{interval} * * *";
        return this;
    }

    /// <summary>
    /// Configures the job to run at regular daily intervals.
    /// </summary>
    /// <param name="interval">The number of days between job executions. The default is 1.</param>
    /// <returns>The current <see cref="JobOptions"/> instance with the scheduling configuration applied.</returns>
    public JobOptions EveryDay(int interval = 1)
    {
        CronExpression = $"0 0 */{interval} * *";
        return this;
    }

    /// <summary>
    /// Configures the job to run every Monday at midnight.
    /// </summary>
    /// <returns>The current <see cref="JobOptions"/> instance configured to execute on Mondays only.</returns>
    public JobOptions EveryMonday()
    {
        // Five fields: the minute and hour are 0, and the day of the week is given by name.
        CronExpression = "0 0 * * MON"; // Runs every Monday at midnight
        return this;
    }

    /// <summary>
    /// Configures the job to run at midnight on the first day of each month.
    /// </summary>
    /// <returns>The current <see cref="JobOptions"/> instance with the scheduling configured to run monthly.</returns>
    public JobOptions EveryMonth()
    {
        // Five fields: midnight, with only the day of the month fixed, to 1.
        CronExpression = "0 0 1 * *"; // Runs midnight day1 of every month  
        return this;
    }

    /// <summary>
    /// Configures the job to run on the first day of every year at midnight.
    /// </summary>
    /// <returns>The current <see cref="JobOptions"/> instance configured to run annually at midnight January 1.</returns>
    public JobOptions EveryYear()
    {
        // Five fields: midnight, with the day of the month and the month both fixed to 1.
        CronExpression = "0 0 1 1 *"; //Runs at midnight Jan 1st
        return this;
    }
}
