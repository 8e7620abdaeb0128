/*
 * Job options record extending SettingBase with name, tags, retry count, timeouts, intervals,
 * retention, concurrency and priority, plus a computed retry policy and fresh self-cancelling
 * token sources.
 */
using System;
using System.Threading;
using Polly;
using Polly.Retry;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using galneTra.Platform.Standard.Models.Settings.Definition;

namespace galneTra.Platform.Standard.Models.Settings;

[Setting]
public record JobsSetting : SettingBase
{
	internal long? Id { get; set; }

	public string? Name { get; set; }

	public string? Description { get; set; }
	/// <summary>
	/// Defaults to an empty array, so Tags is non-null unless set to null.
	/// </summary>
	public string[] Tags { get; set; } = Array.Empty<string>();

	public int? RetryCount { get; set; }

	public TimeSpan? Timeout { get; set; }

	public TimeSpan? PullInterval { get; set; }

	/// <summary>
	/// Computed, no setting: half a minute in development (as TasksSetting), five minutes otherwise.
	/// </summary>
	public TimeSpan StartupWait => IsDev ? TimeSpan.FromSeconds(30) : TimeSpan.FromMinutes(5);

	public TimeSpan? Retention { get; set; }

	public int? Concurrency { get; set; }

	public ActionPriority? Priority { get; set; }

	/// <summary>
	/// Built anew on each read; retries exceptions that IsTransitional accepts, RetryCount times or
	/// 3 when unset, waiting 5^attempt seconds (5, 25, then 125), and writes each retry to standard
	/// error.
	/// </summary>
	internal AsyncRetryPolicy RetryPolicy =>
		Policy
			.Handle<Exception>(e => e.IsTransitional())
			.WaitAndRetryAsync(retryCount: RetryCount ?? 3,
				sleepDurationProvider: retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
				onRetry: (exception, _, retries, _) => Console.Error.WriteLine(
					value: $"{nameof(RetryPolicy)} {retries} {Environment.NewLine} {exception}"));

	/// <summary>
	/// Each read creates a new source that cancels itself after the delay, so callers own and
	/// dispose every one they take.
	/// </summary>
	public CancellationTokenSource FiveSeconds => new(millisecondsDelay: 5000);
	public CancellationTokenSource TenSeconds => new(millisecondsDelay: 10000);
	public CancellationTokenSource ThirtySeconds => new(millisecondsDelay: 30000);
	public CancellationTokenSource OneMinute => new(millisecondsDelay: 60000);
}
