/*
 * Holds the settings for one kind of background job: naming, tags, retry count, timeout, polling
 * interval, retention, concurrency and priority. RetryPolicy turns RetryCount into a Polly retry
 * policy whose waits grow fivefold, and it logs each retry to standard error. Equality, hashing
 * and the copy constructor cover the base record and every backing field, including the internal
 * Id. Computed members such as StartupWait and the cancellation sources are printed but never
 * compared.
 */
#pragma warning disable CA1716

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Polly;
using Polly.Retry;
using galneTra.Platform.Models.Settings.Definition;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Processing;
using static System.Console;
using static System.Environment;

namespace galneTra.Platform.Models.Settings
{
	[Setting]
	public record JobsSetting : SettingBase
	{
		private long? _id;
		private string _name;
		private string _description;
		private string[] _tags = [];
		private int? _retryCount;
		private TimeSpan? _timeout;
		private TimeSpan? _pullInterval;
		private TimeSpan? _retention;
		private int? _concurrency;
		private ActionPriority? _priority;

		protected override Type EqualityContract => typeof(JobsSetting);

		/// <summary>
		/// Internal and left out of PrintMembers, yet still part of Equals and GetHashCode, so two
		/// settings that print alike can still be unequal.
		/// </summary>
		internal long? Id
		{
			get => _id;
			set => _id = value;
		}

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

		public string[] Tags
		{
			get => _tags;
			set => _tags = value;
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

		/// <summary>
		/// Computed on each read: 30 seconds when IsDev is true, otherwise 5 minutes; it plays no
		/// part in equality.
		/// </summary>
		public TimeSpan StartupWait => IsDev ? TimeSpan.FromMinutes(0.5) : TimeSpan.FromMinutes(5);

		public TimeSpan? Retention
		{
			get => _retention;
			set => _retention = value;
		}

		public int? Concurrency
		{
			get => _concurrency;
			set => _concurrency = value;
		}

		public ActionPriority? Priority
		{
			get => _priority;
			set => _priority = value;
		}

		/// <summary>
		/// A new policy is built on each read. Only exceptions for which IsTransitional returns
		/// true are retried; all others propagate at once. When RetryCount is null there are 3
		/// retries, each waiting 5^attempt seconds: 5, then 25, then 125. After the last retry the
		/// final exception propagates. A negative RetryCount makes Polly throw when the policy is
		/// built.
		/// </summary>
		internal AsyncRetryPolicy RetryPolicy => Policy
			.Handle<Exception>(e => e.IsTransitional())
			.WaitAndRetryAsync(RetryCount ?? 3,
				retryAttempt => TimeSpan.FromSeconds(Math.Pow(5, retryAttempt)),
				(exception, _, retries, _) =>
				{
					// Logs the retry number and the full exception; the wait and context arguments
					// are discarded.
					Error.WriteLine($"{nameof(RetryPolicy)} {retries} {NewLine} {exception}");
				});

		/// <summary>
		/// Each read returns a new source that cancels after 5000 milliseconds; the caller owns it
		/// and should dispose it to release its timer.
		/// </summary>
		public CancellationTokenSource FiveSeconds => new(5000);

		public CancellationTokenSource TenSeconds => new(10000);

		public CancellationTokenSource ThirtySeconds => new(30000);

		public CancellationTokenSource OneMinute => new(60000);

		public override string ToString()
		{
			var stringBuilder = new StringBuilder();
			stringBuilder.Append("JobsSetting");
			stringBuilder.Append(" { ");
			if (PrintMembers(stringBuilder))
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append('}');
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the base members first, adding a separator only when the base wrote any. Tags
		/// prints as its array type name rather than its contents, and null nullable values print
		/// as empty text.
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
			builder.Append(", Tags = ");
			builder.Append((object)Tags);
			builder.Append(", RetryCount = ");
			builder.Append(((int?)RetryCount).ToString());
			builder.Append(", Timeout = ");
			builder.Append(((TimeSpan?)Timeout).ToString());
			builder.Append(", PullInterval = ");
			builder.Append(((TimeSpan?)PullInterval).ToString());
			builder.Append(", StartupWait = ");
			builder.Append(((StartupWait)).ToString());
			builder.Append(", Retention = ");
			builder.Append(((TimeSpan?)Retention).ToString());
			builder.Append(", Concurrency = ");
			builder.Append(((int?)Concurrency).ToString());
			builder.Append(", Priority = ");
			builder.Append(((ActionPriority?)Priority).ToString());
			builder.Append(", FiveSeconds = ");
			builder.Append((object)FiveSeconds);
			builder.Append(", TenSeconds = ");
			builder.Append((object)TenSeconds);
			builder.Append(", ThirtySeconds = ");
			builder.Append((object)ThirtySeconds);
			builder.Append(", OneMinute = ");
			builder.Append((object)OneMinute);
			return true;
		}

		public override int GetHashCode()
		{
			// Folds each field into the base hash by multiply-and-add, in the same order Equals
			// uses; arithmetic overflow wraps silently.
			return (((((((((base.GetHashCode() * -1521134295 + EqualityComparer<long?>.Default.GetHashCode(_id)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_name)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_description)) * -1521134295 + EqualityComparer<string[]>.Default.GetHashCode(_tags)) * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(_retryCount)) * -1521134295 + EqualityComparer<TimeSpan?>.Default.GetHashCode(_timeout)) * -1521134295 + EqualityComparer<TimeSpan?>.Default.GetHashCode(_pullInterval)) * -1521134295 + EqualityComparer<TimeSpan?>.Default.GetHashCode(_retention)) * -1521134295 + EqualityComparer<int?>.Default.GetHashCode(_concurrency)) * -1521134295 + EqualityComparer<ActionPriority?>.Default.GetHashCode(_priority);
		}

		public virtual bool Equals(JobsSetting? other)
		{
			// Reference-equal instances match at once; otherwise the base part and each field must
			// match. Tags is compared by reference, so separate arrays with the same contents are
			// unequal.
			return ((object)this == other)
			       || (base.Equals((SettingBase)other)
			           && EqualityComparer<long?>.Default.Equals(_id, other._id)
			           && EqualityComparer<string>.Default.Equals(_name, other._name)
			           && EqualityComparer<string>.Default.Equals(_description, other._description)
			           && EqualityComparer<string[]>.Default.Equals(_tags, other._tags)
			           && EqualityComparer<int?>.Default.Equals(_retryCount, other._retryCount)
			           && EqualityComparer<TimeSpan?>.Default.Equals(_timeout, other._timeout)
			           && EqualityComparer<TimeSpan?>.Default.Equals(_pullInterval, other._pullInterval)
			           && EqualityComparer<TimeSpan?>.Default.Equals(_retention, other._retention)
			           && EqualityComparer<int?>.Default.Equals(_concurrency, other._concurrency)
			           && EqualityComparer<ActionPriority?>.Default.Equals(_priority, other._priority));
		}

		/// <summary>
		/// Backs with-expressions. Tags is copied as a reference, so the original and the copy
		/// share one array and a change to an element shows in both.
		/// </summary>
		protected JobsSetting(JobsSetting original)
			: base(original)
		{
			_id = original._id;
			_name = original._name;
			_description = original._description;
			_tags = original._tags;
			_retryCount = original._retryCount;
			_timeout = original._timeout;
			_pullInterval = original._pullInterval;
			_retention = original._retention;
			_concurrency = original._concurrency;
			_priority = original._priority;
		}

		public JobsSetting()
		{
		}
	}
}
