/*
 * Holds one queued unit of work: the owning queue, a delegate that receives a service provider and
 * cancellation token, its options, and a link to the task that follows.
 */
using galneTra.Platform.Standard.Models.Definition.Tasks;

namespace galneTra.Platform.Jobs.Tasks;

public record TaskContext
{
	private readonly ITaskQueue _queue;
	private readonly Func<IServiceProvider, CancellationToken, Task> _task;
	private readonly TaskOptions _options;
	/// <summary>
	/// Stays null until assigned through NextTask.
	/// </summary>
	private TaskContext _nextTask;
	
	
	internal TaskContext(ITaskQueue queue)
	{
		_queue = queue;
	}
	internal TaskContext(ITaskQueue queue, Func<IServiceProvider, CancellationToken, Task> task, TaskOptions options)
	{
		_queue = queue;
		_task = task;
		_options = options;
	}
	
	
	internal ITaskQueue Queue => _queue;
	internal Func<IServiceProvider, CancellationToken, Task> Task => _task;
	internal TaskOptions Options => _options;
	internal TaskContext NextTask { get => _nextTask; set => _nextTask = value; }
}
