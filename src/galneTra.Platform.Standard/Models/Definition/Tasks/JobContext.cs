/*
 * Reports the outcome of handing a job to a queue, carrying a copy of the job's options plus
 * either the queue's ids or an error built from an exception. Succeeded needs an id and no error,
 * so a context made by the exception constructor always reports failure.
 */
using galneTra.Platform.Standard.Models.Indentifier;

namespace galneTra.Platform.Standard.Models.Definition.Tasks
{
    public record JobContext : JobOptions
    {
        private readonly long? _id;
        private readonly long? _operationId;
        private readonly Error _error;
        private readonly IJobQueue _queue;

        internal JobContext(IJobQueue queue, JobOptions options, Exception error)
        {
            _queue = queue;
            _error = new Error(error);
            With(options);
        }

        internal JobContext(IJobQueue queue, JobOptions options, long? id = null, long? operationId = null)
        {
            _queue = queue;
            _id = id;
            _operationId = operationId;
            With(options);
        }

        public long? Id { get => _id; }
        public long? OperationId { get => _operationId; }

        public bool Succeeded { get => Id.HasValue && Error is null; }
        public Error Error { get => _error; }

        internal IJobQueue Queue => _queue;

        /// <summary>
        /// Copies each option except PreviousJobId; Tags copies the list reference, so adding a tag
        /// through either object changes both.
        /// </summary>
        private JobContext With(JobOptions options)
        {
            if (options is null) return this;

            Name = options.Name;
            Number = options.Number;
            Description = options.Description;
            CronExpression = options.CronExpression;
            Delay = options.Delay;
            Timeout = options.Timeout;
            StartOnValue = options.StartOnValue;
            EndsOnValue = options.EndsOnValue;
            Priority = options.Priority;
            RetryCount = options.RetryCount;
            Tags = options.Tags;
            return this;
        }
    }
}
