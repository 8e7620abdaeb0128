/*
 * Holds work items in a priority queue keyed by the time each may start, and hands them out in
 * that order once they are due. The public Enqueue overloads wrap a delegate or task into a
 * TaskContext whose function takes a service provider and a token, build its options through
 * MakeOptions, and add it under the queue's monitor. Dequeue waits for host startup, takes an
 * async lock, and sleeps until the earliest item is due or a shared cancellation source is
 * cancelled by a new enqueue. EnumerateTasks repeats Dequeue as a stream, and the queue object is
 * the monitor for both the queue and that shared source.
 */
using galneTra.Platform.Standard.Constructs.Async;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Extensions.DependencyInjection;
using galneTra.Platform.Standard.Models.Definition.Jobs;
using galneTra.Platform.Standard.Models.Settings;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TaskExtensions = galneTra.Platform.Standard.Extensions.TaskExtensions;

namespace galneTra.Platform.Jobs.Tasks
{
	internal class TaskQueue : ITaskQueue
	{
		private readonly IHostApplicationLifetime _applicationLifetime;

		/// <summary>
		/// Serializes Dequeue callers across awaits, which a monitor cannot do.
		/// </summary>
		private readonly AsyncLock _asyncLock = new();

		private readonly IHostLifetime _hostLifetime;

		/// <summary>
		/// The priority is the start time, so TryPeek gives the earliest item; items with equal
		/// start times come out in no set order, as PriorityQueue is not stable.
		/// </summary>
		private readonly PriorityQueue<TaskContext, DateTimeOffset> _queue = new();

		private readonly TasksSetting _tasksSetting;

		/// <summary>
		/// Shared wake signal: the private Enqueue cancels it, and Dequeue resets or replaces it
		/// before each wait. It is read and replaced only while holding the _queue monitor.
		/// </summary>
		private CancellationTokenSource _pullingCancellationTokenSource = new();

		public TaskQueue(IHostLifetime hostLifetime,
			IHostApplicationLifetime applicationLifetime,
			TasksSetting tasksSetting)
		{
			_hostLifetime = hostLifetime;
			_applicationLifetime = applicationLifetime;
			_tasksSetting = tasksSetting;
		}

		/// <summary>
		/// Dequeue awaits this on every call, so no item is handed out until the host-lifetime wait
		/// with the StartupWait setting completes.
		/// </summary>
		internal async Task WaitStartup()
		{
			await _hostLifetime.WaitStartup(_applicationLifetime, _tasksSetting.StartupWait);
		}

		/// <summary>
		/// Priority is startOn, or the current time if null, plus the context's own Delay; startOn
		/// T with a 30 s delay queues the item at T+30 s.
		/// </summary>
		internal TaskContext Enqueue(TaskContext taskContext, DateTimeOffset? startOn = null)
		{
			ArgumentNullException.ThrowIfNull(taskContext);
			lock (_queue)
				_queue.Enqueue(taskContext,
					(startOn ?? DateTimeOffset.UtcNow)
					.Add(taskContext.Options.Delay ?? TimeSpan.Zero));
			return taskContext;
		}

		/// <summary>
		/// Returns the first item whose start time has passed, or null when the token is cancelled
		/// or any exception ends the wait, since the catch takes everything. An item is taken only
		/// after a fresh peek shows it is due, so an item enqueued meanwhile with an earlier time
		/// goes out first.
		/// </summary>
		internal async Task<TaskContext?> Dequeue(CancellationToken cancellationToken)
		{
			await WaitStartup();
			TaskContext? task = default;
			try
			{
				// The lock is held for the whole wait, so only one caller at a time can be waiting
				// on or taking from the queue. Enqueue does not take it, so each touch of the
				// queue itself is made under the queue's monitor.
				await using var @lock = await _asyncLock.LockAsync(cancellationToken);
				// Each pass either hands out a due item and breaks, or sleeps and peeks again; a
				// cancelled caller token ends the loop with task still null.
				while (!cancellationToken.IsCancellationRequested)
				{
					// The source is reset before the peek, so an enqueue made after the peek still
					// ends the wait below.
					using var pullingCancellationTokenSource = CreatePullingCancellationTokenSource();
					bool peeked;
					DateTimeOffset taskStartOn;
					lock (_queue)
						peeked = _queue.TryPeek(out _, out taskStartOn);
					if (peeked)
					{
						var utcNow = DateTimeOffset.UtcNow;
						// The comparison is strict: an item whose start time T equals now is not
						// taken here but goes to WaitUntil(T) first.
						if (taskStartOn < utcNow)
						{
							lock (_queue)
								task = _queue.Dequeue();
							break;
						}

						// The sleep ends at the head item's start time or when the linked token is
						// cancelled, by the caller or by a new enqueue; if it ends by throwing,
						// the catch below returns null.
						await TaskExtensions.WaitUntil(taskStartOn, pullingCancellationTokenSource.Token);
					}
					else
					{
						// With an empty queue there is no due time, so only a new enqueue or the
						// caller's cancellation ends this wait.
						await pullingCancellationTokenSource.Token;
					}
				}
			}
			catch
			{
			}

			// A null result makes EnumerateTasks call Dequeue again rather than stop.
			return task;

			// Links the caller's token with the shared wake source so either one ends a wait; the
			// caller disposes the linked source after each pass.
			CancellationTokenSource CreatePullingCancellationTokenSource()
			{
				try
				{
					// A cancelled source would end every later wait at once. It is reset, or
					// replaced when TryReset fails, so the next wait sleeps until a due time or
					// new work. Enqueue cancels it under the same lock, so it never cancels a
					// disposed one.
					lock (_queue)
						if (_pullingCancellationTokenSource.Token.IsCancellationRequested
							&& !_pullingCancellationTokenSource.TryReset())
						{
							_pullingCancellationTokenSource.Dispose();
							_pullingCancellationTokenSource = new CancellationTokenSource();
						}
				}
				catch
				{
				}

				return CancellationTokenSource
					.CreateLinkedTokenSource(cancellationToken, _pullingCancellationTokenSource.Token);
			}
		}

		/// <summary>
		/// Yields items as they fall due until the token is cancelled; a null from Dequeue, such as
		/// after a woken or failed wait, is skipped and Dequeue is called again.
		/// </summary>
		internal async IAsyncEnumerable<TaskContext> EnumerateTasks([EnumeratorCancellation] CancellationToken cancellationToken)
		{
			while (!cancellationToken.IsCancellationRequested)
			{
				if (await Dequeue(cancellationToken) is { } task)
				{
					yield return task;
				}
			}
		}

		/// <summary>
		/// The Action overloads run the delegate with Task.Run on the context's token, so a token
		/// already cancelled when the context runs keeps the delegate from starting; the Task
		/// overloads use WaitAsync instead, which stops the wait but not the work.
		/// </summary>
		public TaskContext Enqueue([NotNull] Action task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(_, token) => Task.Run(task, token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		/// <summary>
		/// The service is resolved with GetRequiredService from the provider given when the context
		/// runs, not at enqueue time, and an unregistered service throws at that point.
		/// </summary>
		public TaskContext Enqueue<TService>([NotNull] Action<TService> action, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(action);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) => Task.Run(() => action(provider.GetRequiredService<TService>()), token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		/// <summary>
		/// The factory is called with the token when the context runs, and the Action it returns is
		/// what Task.Run executes.
		/// </summary>
		public TaskContext Enqueue([NotNull] Func<CancellationToken, Action> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(_, token) => Task.Run(task(token), token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService>([NotNull] Func<TService, Action> task, Action<TaskOptions>? options)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) => Task.Run(task(provider.GetRequiredService<TService>()), token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService>([NotNull] Func<TService, CancellationToken, Action> action, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(action);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) => Task.Run(action(provider.GetRequiredService<TService>(), token), token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		/// <summary>
		/// The queue does not start this task; the context only awaits it with WaitAsync, so the
		/// queue's timing decides when that wait begins, not when the task's work runs.
		/// </summary>
		public TaskContext Enqueue([NotNull] Task task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(_, token) => task.WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		/// <summary>
		/// The factory is called with the token only when the context runs, so the work it starts
		/// is deferred to the start time.
		/// </summary>
		public TaskContext Enqueue([NotNull] Func<CancellationToken, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(_, token) => task(token).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService>([NotNull] Func<TService, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) => task(provider.GetRequiredService<TService>()).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService>([NotNull] Func<TService, CancellationToken, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) => task(provider.GetRequiredService<TService>(), token).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		/// <summary>
		/// The services are resolved in parameter order, each one before the delegate is called.
		/// </summary>
		public TaskContext Enqueue<TService1, TService2>([NotNull] Func<TService1, TService2, CancellationToken, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) =>
					task(provider.GetRequiredService<TService1>(),
						provider.GetRequiredService<TService2>(),
							token).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService1, TService2, TService3>([NotNull] Func<TService1, TService2, TService3, CancellationToken, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) =>
					task(provider.GetRequiredService<TService1>(),
						provider.GetRequiredService<TService2>(),
						provider.GetRequiredService<TService3>(),
							token).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		public TaskContext Enqueue<TService1, TService2, TService3, TService4>([NotNull] Func<TService1, TService2, TService3, TService4, CancellationToken, Task> task, Action<TaskOptions>? options = null)
		{
			ArgumentNullException.ThrowIfNull(task);
			var taskOptions = MakeOptions(options);
			var context = new TaskContext(
				this,
				(provider, token) =>
					task(provider.GetRequiredService<TService1>(),
						provider.GetRequiredService<TService2>(),
						provider.GetRequiredService<TService3>(),
						provider.GetRequiredService<TService4>(),
							token).WaitAsync(token),
				taskOptions);
			return Enqueue(context, taskOptions);
		}

		private TaskContext Enqueue(TaskContext context, TaskOptions taskOptions)
		{
			// MakeOptions always sets StartOnValue, so the queue is ordered by the computed start
			// time.
			// Cancelling the shared source wakes a Dequeue that is sleeping until a later start
			// time or on an empty queue. It can then peek again and see this item, which may be
			// due sooner. It is cancelled under the lock Dequeue resets it under; its callbacks,
			// and so the woken Dequeue, run off this thread, outside the lock.
			lock (_queue)
			{
				_queue.Enqueue(context, taskOptions.StartOnValue ?? default);
				_ = _pullingCancellationTokenSource.CancelAsync();
			}
			return context;
		}

		/// <summary>
		/// Runs the caller's configurator on fresh options, then turns StartOnValue into the
		/// absolute start. With no StartOnValue and a 10 s Delay at time T it becomes T+10 s, and
		/// with StartOnValue S and no Delay it stays S. The value is stored back into the options,
		/// so the context carries the same time the queue is keyed by.
		/// </summary>
		private TaskOptions MakeOptions(Action<TaskOptions>? options)
		{
			TaskOptions taskOptions = new();
			options?.Invoke(taskOptions);
			taskOptions.StartOnValue = (taskOptions.StartOnValue ?? DateTimeOffset.UtcNow)
				.Add(taskOptions.Delay ?? TimeSpan.Zero);
			return taskOptions;
		}
	}
}
