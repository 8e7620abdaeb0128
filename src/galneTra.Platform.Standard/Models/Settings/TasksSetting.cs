/*
 * Holds per-task settings such as name, retry count, timeout, pull interval and concurrency, and
 * builds Polly retry policies from them. Both policies retry only exceptions that IsTransitional
 * accepts, waiting 5 to the power of the attempt number in seconds between tries.
 */
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Settings.Definition;

using Polly;
using Polly.Retry;

namespace galneTra.Platform.Standard.Models.Settings
{
    [Setting]
    public record TasksSetting : SettingBase
    {
        private string? _name;
        private string? _description;
        private int? _retryCount;
        private TimeSpan? _timeout;
        private TimeSpan? _pullInterval;
        private int? _concurrency;

        public string? Name { get => _name; set => _name = value; }

        public string? Description { get => _description; set => _description = value; }

        public int? RetryCount { get => _retryCount; set => _retryCount = value; }

        public TimeSpan? Timeout { get => _timeout; set => _timeout = value; }

        public TimeSpan? PullInterval { get => _pullInterval; set => _pullInterval = value; }

        /// <summary>
        /// Waits 30 seconds when IsDev is true and one minute otherwise.
        /// </summary>
        public TimeSpan StartupWait => IsDev ? TimeSpan.FromSeconds(30)
                                             : TimeSpan.FromMinutes(1);

        public int? Concurrency { get => _concurrency; set => _concurrency = value; }

        /// <summary>
        /// A new policy is built on each read. With RetryCount unset it retries 3 times, waiting 5,
        /// 25 and 125 seconds, and logs each retry to standard error.
        /// </summary>
        internal AsyncRetryPolicy RetryPolicy => Policy.Handle<Exception>(e => e.IsTransitional())
                                          .WaitAndRetryAsync(
                                                RetryCount ?? 3,
                                                retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
                                                (exception, _, retries, _) =>
                                                {
                                                    Console.Error.WriteLine(
                                                             $"{nameof(RetryPolicy)} {retries} {Environment.NewLine} {exception}");
                                                });

        /// <summary>
        /// Same backoff and logging as RetryPolicy, but the retry count comes from the caller and
        /// ignores RetryCount.
        /// </summary>
        internal AsyncRetryPolicy RetryPolicyWith(int retryCount) =>
            Policy.Handle<Exception>(e => e.IsTransitional())
                  .WaitAndRetryAsync(
                      retryCount,
                      retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
                      (exception, _, retries, _) =>
                      {
                          Console.Error.WriteLine(
                              $"{nameof(RetryPolicy)} {retries} {Environment.NewLine} {exception}");
                      });
    }
}
