/*
 * Collects a scheduled task's settings through chained calls, each setting one internal property
 * and returning the same instance. Later calls overwrite earlier ones, and scheduler code inside
 * the assembly reads the finished object. The schedule is one cron string plus a Cronos format:
 * WithCron sets both, and the Every helpers write ready-made expressions.
 */
namespace galneTra.Platform.Standard.Models.Definition.Tasks;

using Cronos;
using System;
using System.Threading;

public record TaskOptions
{
    internal bool IsContinuationTask { get; set; }
    internal string? Name { get; set; }
    internal string? CronExpression { get; set; }
    internal CronFormat CronFormat { get; set; }
    internal TimeSpan? Delay { get; set; }
    internal TimeSpan? Timeout { get; set; }
    internal DateTimeOffset? StartOnValue { get; set; }
    internal DateTimeOffset? EndsOnValue { get; set; }
    internal int? RetryCount { get; set; }
    internal CancellationToken? CancellationToken { get; set; }
    internal Action<Exception>? OnErrorValue { get; set; }

    public TaskOptions Named(string name)
    {
        Name = name;
        return this;
    }

    public TaskOptions WithDelay(TimeSpan? delay)
    {
        Delay = delay;
        return this;
    }

    public TaskOptions WithTimeout(TimeSpan? timeout)
    {
        Timeout = timeout;
        return this;
    }

    public TaskOptions StartOn(DateTimeOffset? startOn)
    {
        StartOnValue = startOn;
        return this;
    }

    public TaskOptions Until(DateTimeOffset? endsOn)
    {
        EndsOnValue = endsOn;
        return this;
    }

    public TaskOptions MaxRetries(int? retryCount)
    {
        RetryCount = retryCount;
        return this;
    }

    public TaskOptions WithCancellationToken(CancellationToken? cancellationToken)
    {
        CancellationToken = cancellationToken;
        return this;
    }

    public TaskOptions OnError(Action<Exception>? onError)
    {
        OnErrorValue = onError;
        return this;
    }

    public TaskOptions WithCron(string cronExpression, CronFormat cronFormat = CronFormat.Standard)
    {
        CronExpression = cronExpression;
        CronFormat = cronFormat;
        return this;
    }

    public TaskOptions EverySeconds(int interval = 1)
    {
        CronExpression = $"*/{interval} * * * * *";
        CronFormat = CronFormat.IncludeSeconds;
        return this;
    }

    /// <summary>
    /// This helper and the ones below write five-field expressions and set CronFormat to Standard
    /// to match them.
    /// </summary>
    public TaskOptions EveryMinute(int interval = 1)
    {
        CronExpression = $"*/{interval} * * * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    public TaskOptions EveryHour(int interval = 1)
    {
        CronExpression = $"0 */{interval} * * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    public TaskOptions EveryDay(int interval = 1)
    {
        // The step counts days of the month from day 1, so EveryDay(2) runs at midnight on days 1,
        // 3, 5 and so on, and restarts each month.
        CronExpression = $"0 0 */{interval} * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    public TaskOptions EveryMonday()
    {
        CronExpression = "0 0 * * MON";
        CronFormat = CronFormat.Standard;
        return this;
    }

    public TaskOptions EveryMonth()
    {
        CronExpression = "0 0 1 * *";
        CronFormat = CronFormat.Standard;
        return this;
    }

    public TaskOptions EveryYear()
    {
        CronExpression = "0 0 1 1 *";
        CronFormat = CronFormat.Standard;
        return this;
    }
}
