/*
 * Collects scheduling settings for a background job through chained calls, each of which changes
 * this instance and returns it rather than making a copy. Properties can be read inside the
 * assembly, but only these methods and derived types in the assembly can set them, as JobContext
 * does when it copies options. Later calls overwrite earlier ones, so the last cron helper or
 * WithCron call decides the schedule.
 */
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Processing;

namespace galneTra.Platform.Standard.Models.Definition.Tasks
{
    public record JobOptions
    {
        public JobOptions()
        {

        }

        private long? _previousJobId;
        private string _name;
        private string _number;
        private string _description;
        private string _cronExpression;
        private TimeSpan? _delay;
        private TimeSpan? _timeout;
        private DateTimeOffset? _startOnValue;
        private DateTimeOffset? _endsOnValue;
        private ActionPriority? _priority;
        private int? _retryCount;
        private List<string> _tags;

        internal long? PreviousJobId
        {
            get => _previousJobId;
            set => _previousJobId = value;
        }


        internal string Name
        {
            get => _name;
            private protected set => _name = value;
        }
        internal string Number
        {
            get => _number;
            private protected set => _number = value;
        }

        internal string Description
        {
            get => _description;
            private protected set => _description = value;
        }

        internal string CronExpression
        {
            get => _cronExpression;
            private protected set => _cronExpression = value;
        }

        internal TimeSpan? Delay
        {
            get => _delay;
            private protected set => _delay = value;
        }

        internal TimeSpan? Timeout
        {
            get => _timeout;
            private protected set => _timeout = value;
        }

        internal DateTimeOffset? StartOnValue
        {
            get => _startOnValue;
            private protected set => _startOnValue = value;
        }

        internal DateTimeOffset? EndsOnValue
        {
            get => _endsOnValue;
            private protected set => _endsOnValue = value;
        }

        internal ActionPriority? Priority
        {
            get => _priority;
            private protected set => _priority = value;
        }

        internal int? RetryCount
        {
            get => _retryCount;
            private protected set => _retryCount = value;
        }

        internal List<string> Tags
        {
            get => _tags;
            private protected set => _tags = value;
        }

        public JobOptions Named(string name)
        {
            Name = name;
            return this;
        }
        public JobOptions WithNumber(string number)
        {
            Number = number;
            return this;
        }

        public JobOptions WithNumber<TItem>(TItem item) where TItem : IHaveId
        {
            // Joins the type's short name and the item's Id, as interpolation formats it, with a
            // hyphen, so an item of a type named Invoice with Id 42 gives Invoice-42.
            Number = $"{typeof(TItem).Name}-{item.Id}";
            return this;
        }


        public JobOptions WithNumber(int number)
        {
            Number = number.ToString();
            return this;
        }

        public JobOptions WithNumber(long number)
        {
            Number = number.ToString();
            return this;
        }

        public JobOptions WithDescription(string description)
        {
            Description = description;
            return this;
        }

        public JobOptions WithDelay(TimeSpan? delay)
        {
            Delay = delay;
            return this;
        }

        public JobOptions TimeoutAfter(TimeSpan? timeout)
        {
            Timeout = timeout;
            return this;
        }

        public JobOptions StartOn(DateTimeOffset? startOn)
        {
            StartOnValue = startOn;
            return this;
        }

        /// <summary>
        /// EndsOn and Until set the same end value; only Until can be called outside the assembly.
        /// </summary>
        internal JobOptions EndsOn(DateTimeOffset? endsOn)
        {
            EndsOnValue = endsOn;
            return this;
        }
        public JobOptions Until(DateTimeOffset? endOn)
        {
            EndsOnValue = endOn;
            return this;
        }

        public JobOptions WithPriority(ActionPriority? priority)
        {
            Priority = priority;
            return this;
        }

        public JobOptions MaxRetries(int? retryCount)
        {
            RetryCount = retryCount;
            return this;
        }

        public JobOptions WithTags(params string[] tags)
        {
            // Replaces any existing tags with a new list built from the arguments, whereas WithTag
            // appends and creates the list on first use.
            Tags = new List<string>(tags);
            return this;
        }

        public JobOptions WithTag(string tag)
        {
            Tags = Tags ?? new();
            Tags.Add(tag);
            return this;
        }

        public JobOptions WithCron(string cronExpression)
        {
            CronExpression = cronExpression;
            return this;
        }

        public JobOptions EveryMinute(int interval = 1)
        {
            CronExpression = $"*/{interval} * * * *";
            return this;
        }

        public JobOptions EveryHour(int interval = 1)
        {
            CronExpression = $"0 */{interval} * * *";
            return this;
        }

        /// <summary>
        /// The step applies to day of month and restarts each month, so EveryDay(3) runs at
        /// midnight on days 1, 4, 7 up to 31 and then again on day 1, leaving a one-day gap after
        /// 31-day months.
        /// </summary>
        public JobOptions EveryDay(int interval = 1)
        {
            CronExpression = $"0 0 */{interval} * *";
            return this;
        }

        /// <summary>
        /// Midnight each Monday, using the MON name rather than a number.
        /// </summary>
        public JobOptions EveryMonday()
        {
            CronExpression = $"0 0 * * MON";
            return this;
        }

        public JobOptions EveryMonth()
        {
            CronExpression = $"0 0 1 * *";
            return this;
        }

        public JobOptions EveryYear()
        {
            // Midnight on the first of January.
            CronExpression = $"0 0 1 1 *";
            return this;
        }
    }
}
