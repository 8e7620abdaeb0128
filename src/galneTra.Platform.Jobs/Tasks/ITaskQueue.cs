using galneTra.Platform.Standard.Models.Definition.Tasks;

namespace galneTra.Platform.Jobs.Tasks;

/// <summary>
/// Represents a task queue that provides methods to enqueue synchronous and asynchronous operations.
/// </summary>
public interface ITaskQueue
{
	/// <summary>
	/// Enqueues a synchronous operation to be executed by the task queue.
	/// </summary>
	/// <param name="action">The action to be executed.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue(Action action, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues a synchronous operation to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService">The type of the service resolved from the DI container.</typeparam>
	/// <param name="action">The action to be executed, with a resolved service as a parameter.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService>(Action<TService> action, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues a synchronous operation with cancellation support to be executed by the task queue.
	/// </summary>
	/// <param name="action">The action to be executed, taking a <see cref="CancellationToken"/> as a parameter.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue(Func<CancellationToken, Action> action, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues a synchronous operation with service resolution to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService">The type of the service resolved from the DI container.</typeparam>
	/// <param name="action">The action to be executed, taking a resolved service as a parameter.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService>(Func<TService, Action> action, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues a synchronous operation with service resolution and cancellation support to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService">The type of the service resolved from the DI container.</typeparam>
	/// <param name="action">The action to be executed, taking a resolved service and a <see cref="CancellationToken"/> as parameters.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService>(Func<TService, CancellationToken, Action> action, Action<TaskOptions>? options = default);

	/// <summary>
	/// Enqueues an asynchronous operation to be executed by the task queue.
	/// </summary>
	/// <param name="task">The asynchronous task to be executed.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue(Task task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation to be executed by the task queue.
	/// </summary>
	/// <param name="task">A function that returns an asynchronous task, taking a <see cref="CancellationToken"/> as a parameter.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue(Func<CancellationToken, Task> task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation with service resolution to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService">The type of the service resolved from the DI container.</typeparam>
	/// <param name="task">A function that returns an asynchronous task, taking a resolved service as a parameter.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService>(Func<TService, Task> task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation with service resolution and cancellation support to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService">The type of the service resolved from the DI container.</typeparam>
	/// <param name="task">A function that returns an asynchronous task, taking a resolved service and a <see cref="CancellationToken"/> as parameters.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService>(Func<TService, CancellationToken, Task> task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation with multiple service resolutions to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService1">The type of the first service resolved from the DI container.</typeparam>
	/// <typeparam name="TService2">The type of the second service resolved from the DI container.</typeparam>
	/// <param name="task">A function that returns an asynchronous task, taking two resolved services and a <see cref="CancellationToken"/> as parameters.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService1, TService2>(Func<TService1, TService2, CancellationToken, Task> task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation with multiple service resolutions to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService1">The type of the first service resolved from the DI container.</typeparam>
	/// <typeparam name="TService2">The type of the second service resolved from the DI container.</typeparam>
	/// <typeparam name="TService3">The type of the third service resolved from the DI container.</typeparam>
	/// <param name="task">A function that returns an asynchronous task, taking three resolved services and a <see cref="CancellationToken"/> as parameters.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService1, TService2, TService3>(Func<TService1, TService2, TService3, CancellationToken, Task> task, Action<TaskOptions>? options = default);
	
	/// <summary>
	/// Enqueues an asynchronous operation with multiple service resolutions to be executed by the task queue.
	/// </summary>
	/// <typeparam name="TService1">The type of the first service resolved from the DI container.</typeparam>
	/// <typeparam name="TService2">The type of the second service resolved from the DI container.</typeparam>
	/// <typeparam name="TService3">The type of the third service resolved from the DI container.</typeparam>
	/// <typeparam name="TService4">The type of the fourth service resolved from the DI container.</typeparam>
	/// <param name="task">A function that returns an asynchronous task, taking four resolved services and a <see cref="CancellationToken"/> as parameters.</param>
	/// <param name="options">Optional configuration options for the task.</param>
	/// <returns>A <see cref="TaskContext"/> representing the enqueued task.</returns>
	TaskContext Enqueue<TService1, TService2, TService3, TService4>(Func<TService1, TService2, TService3, TService4, CancellationToken, Task> task, Action<TaskOptions>? options = default);
}
