/*
 * Holds the settings for one kind of background task: name, description, retry count, timeout,
 * polling interval and concurrency. It adds a startup wait of 30 seconds when IsDev is true and 2
 * minutes otherwise. Two members build Polly retry policies with growing waits, one from
 * RetryCount and one from a count the caller passes in. Equality, hashing and copying cover the
 * base record and the six backing fields, but not the computed StartupWait.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Polly;
using Polly.Retry;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Extensions;
using static System.Console;
using static System.Environment;

namespace galneTra.Platform.Models.Settings
{
	[Setting]
	public record TasksSetting : SettingBase
	{
		private string _name;
		private string _description;
		private int? _retryCount;
		private TimeSpan? _timeout;
		private TimeSpan? _pullInterval;
		private int? _concurrency;

		protected override Type EqualityContract => typeof(TasksSetting);

		public string Name
		{
			get => _name;
			set => _name = value;
		}

		public string Description
		{
			get => _description;
			set => _description = value;
		}

		public int? RetryCount
		{
			get => _retryCount;
			set => _retryCount = value;
		}

		public TimeSpan? Timeout
		{
			get => _timeout;
			set => _timeout = value;
		}

		public TimeSpan? PullInterval
		{
			get => _pullInterval;
			set => _pullInterval = value;
		}

        public TimeSpan StartupWait => IsDev ? TimeSpan.FromMinutes(0.5) : TimeSpan.FromMinutes(2);

		public int? Concurrency
		{
			get => _concurrency;
			set => _concurrency = value;
		}

		/// <summary>
		/// Rebuilt on each read, it retries only exceptions for which IsTransitional returns true.
		/// A null RetryCount means 3 retries that wait 5, 25 and 125 seconds.
		/// </summary>
		internal AsyncRetryPolicy RetryPolicy => Policy
			.Handle<Exception>(e => e.IsTransitional())
			.WaitAndRetryAsync(RetryCount ?? 3,
				retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
				(exception, _, retries, _) =>
				{
					Error.WriteLine($"{nameof(RetryPolicy)} {retries} {NewLine} {exception}");
				});

        /// <summary>
        /// Uses the same waits and filter as RetryPolicy but takes its count from the caller and
        /// ignores RetryCount. A retryCount of 2 waits 5 and then 25 seconds, and 0 runs the action
        /// once with no retry. The log line still reads RetryPolicy.
        /// </summary>
        internal AsyncRetryPolicy RetryPolicyWith(int retryCount) => Policy
            .Handle<Exception>(e => e.IsTransitional())
            .WaitAndRetryAsync(retryCount,
                retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
                (exception, _, retries, _) =>
                {
                    Error.WriteLine($"{nameof(RetryPolicy)} {retries} {NewLine} {exception}");
                });

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("TasksSetting");
			stringBuilder.Append(" { ");
			if (PrintMembers(stringBuilder))
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the base members first, adding a comma separator only when the base wrote any,
		/// then this record's values; null nullable fields print as empty text.
		/// </summary>
		protected override bool PrintMembers(StringBuilder builder)
		{
			if (base.PrintMembers(builder))
			{
				builder.Append(", ");
			}
			builder.Append("Name = ");
			builder.Append((object)Name);
			builder.Append(", Description = ");
			builder.Append((object)Description);
			builder.Append(", RetryCount = ");
			builder.Append(((int?)RetryCount).ToString());
			builder.Append(", Timeout = ");
			builder.Append(((TimeSpan?)Timeout).ToString());
			builder.Append(", PullInterval = ");
			builder.Append(((TimeSpan?)PullInterval).ToString());
			builder.Append(", StartupWait = ");
			builder.Append(((StartupWait)).ToString());
			builder.Append(", Concurrency = ");
			builder.Append(((int?)Concurrency).ToString());
			return true;
		}

		public override int GetHashCode()
		{
			// Combines the base hash with each field in the order Equals uses, by repeated
			// multiply-and-add; overflow wraps silently.
			return (((((base.GetHashCode() * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_description)) * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(_retryCount)) * -1521134295 + EqualityComparer<TimeSpan?>.Default.GetHashCode(_timeout)) * -1521134295 + EqualityComparer<TimeSpan?>.Default.GetHashCode(_pullInterval)) * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(_concurrency);
		}

		public virtual bool Equals(TasksSetting? other)
		{
			// Reference-equal instances match at once; otherwise the base part and all six fields
			// must match, so StartupWait never affects equality.
			return ((object)this == other)
			       || (base.Equals((SettingBase)other) && EqualityComparer<string>.Default.Equals(_name, other._name) && EqualityComparer<string>.Default.Equals(_description, other._description) && EqualityComparer<int?>.Default.Equals(_retryCount, other._retryCount)
			                                           && EqualityComparer<TimeSpan?>.Default.Equals(_timeout, other._timeout)
			                                           && EqualityComparer<TimeSpan?>.Default.Equals(_pullInterval, other._pullInterval)
			                                           && EqualityComparer<int?>.Default.Equals(_concurrency, other._concurrency));
		}

		/// <summary>
		/// Backs with-expressions by copying the base part and each field. Every field is a string
		/// or a value type, so later assignments on the copy leave the original unchanged.
		/// </summary>
		protected TasksSetting(TasksSetting original)
			: base(original)
		{
			_name = original._name;
			_description = original._description;
			_retryCount = original._retryCount;
			_timeout = original._timeout;
			_pullInterval = original._pullInterval;
			_concurrency = original._concurrency;
		}

        public TasksSetting()
		{
		}
	}
}
