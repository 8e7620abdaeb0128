/*
 * Carries the outcome of a job submission: the job's options copied onto this record, plus either
 * an assigned id and operation id, or an error built from an exception, along with the queue the
 * job belongs to. Both internal constructors set their own fields first and then copy the options
 * through With. Succeeded is derived from whether an id was set and no error was recorded. The
 * remaining members write out text, hashing and equality so that the extra private fields take
 * part in them.
 */
namespace galneTra.Platform.Standard.Models.Definition.Jobs;

public record JobContext:JobOptions
{
    private readonly long? _id;
    private readonly long? _operationId;
    private readonly Error? _error;
    private readonly IJobQueue _queue;

    /// <summary>
    /// Failure path: only the error is set, so Id stays null and Succeeded is false whatever the
    /// options hold.
    /// </summary>
    internal JobContext(IJobQueue queue, JobOptions options, Exception error)
    {
        _queue =queue;
        _error =new Error(error);
        With(options);
    }
    internal JobContext(IJobQueue queue, JobOptions options, long? id=default,long? operationId=default)
    {
        _queue = queue;
        _id = id;
        _operationId = operationId;
        With(options);
    }

    public long? Id => _id;
    public long? OperationId => _operationId;
    /// <summary>
    /// Example: built with id 42 and no exception, this gives true; the exception constructor
    /// always gives false because it never sets an id.
    /// </summary>
    public bool Succeeded => Id.HasValue && Error == null;
    public Error? Error => _error;
    internal IJobQueue Queue => _queue;

    /// <summary>
    /// Copies each option property onto this instance and returns it; a null options leaves every
    /// inherited property at its default.
    /// </summary>
    private JobContext With(JobOptions options)
    {
        if (options == null) return this;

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

    public override string ToString()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        stringBuilder.Append("JobContext");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }

        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }
    /// <summary>
    /// Appends the inherited members first and adds a comma only when the base wrote something,
    /// then the context fields; always returns true, so ToString adds the space before the closing
    /// brace.
    /// </summary>
    protected override bool PrintMembers(System.Text.StringBuilder builder)
    {
        if (base.PrintMembers(builder))
        {
            builder.Append(", ");
        }
        builder.Append("Id = ");
        builder.Append((object)Id);
        builder.Append(", OperationId = ");
        builder.Append((object)OperationId);
        builder.Append(", Succeeded = ");
        builder.Append((object)Succeeded);
        builder.Append(", Error = ");
        builder.Append((object)Error);
        return true;
    }
    public override int GetHashCode()
    {
        // Combines the base hash with the same four private fields that Equals compares, the queue
        // included, so equal contexts hash alike.
        return ((((base.GetHashCode() * -1521134295) + System.Collections.Generic.EqualityComparer<long?>.Default.GetHashCode(_id)) * -1521134295 + System.Collections.Generic.EqualityComparer<long?>.Default.GetHashCode(_operationId)) * -1521134295 + System.Collections.Generic.EqualityComparer<Error?>.Default.GetHashCode(_error)) * -1521134295 + System.Collections.Generic.EqualityComparer<IJobQueue>.Default.GetHashCode(_queue);
    }
    /// <summary>
    /// Equal only when the base options compare equal, both ids and the error match, and the queues
    /// are equal; the base check also requires the same EqualityContract.
    /// </summary>
    public virtual bool Equals(JobContext? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (base.Equals((JobOptions?)other) && System.Collections.Generic.EqualityComparer<long?>.Default.Equals(_id, other._id) && System.Collections.Generic.EqualityComparer<long?>.Default.Equals(_operationId, other._operationId) && System.Collections.Generic.EqualityComparer<Error?>.Default.Equals(_error, other._error))
        {
            return System.Collections.Generic.EqualityComparer<IJobQueue>.Default.Equals(_queue, other._queue);
        }

        return false;
    }

    protected override Type EqualityContract
    {
        get
        {
            return typeof(JobContext);
        }
    }
}
