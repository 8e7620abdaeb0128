/*
 * Extension methods that adapt tasks, cancellation tokens and MVC action results to one another.
 * Failures travel two ways: the Throw overloads turn a failed IActionResult or any exception into
 * a thrown Error, while AsActionResult converts exceptions into an Error returned as a result; an
 * Error already in flight is rethrown unchanged by both. The NoThrow, OnError and Then helpers
 * swallow exceptions and fall back to default values, optionally reporting them to a callback. The
 * GetAwaiter extensions make task sequences, tokens, token sources and lazy tasks directly
 * awaitable, and the And helpers combine several tasks into one result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.Standard.Extensions;

public static class TaskExtensions
{
    /// <summary>
    /// Create context task to be awaited later by Throw method
    /// </summary>
    /// <param name="source"></param>
    /// <param name="body"></param>
    /// <param name="maxThreadCount"></param>
    /// <param name="onTaskCompleted"></param>
    /// <param name="token"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static TaskExecutionContext<T> RunAsync<T>(this IEnumerable<T> source,

        Func<T, Task> body, int? maxThreadCount = null, Action<T> onTaskCompleted = null, CancellationToken token = default)
    {
        // Returns the configured context without awaiting it; awaiting is left to the caller, for
        // example through Throw below.
        return new TaskExecutionContext<T>(source, body).WithMaxThreadCount(maxThreadCount)
            .OnTaskCompleted(onTaskCompleted).WithCancellation(token);
    }

    /// <summary>
    /// Create context task to be awaited later by Throw method
    /// </summary>
    /// <param name="source"></param>
    /// <param name="body"></param>
    /// <param name="maxThreadCount"></param>
    /// <param name="onTaskCompleted"></param>
    /// <param name="token"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static TaskExecutionContext<T> RunAsync<T>(this IAsyncEnumerable<T> source,
        Func<T, Task> body, int? maxThreadCount = null, Action<T> onTaskCompleted = null, CancellationToken token = default)
    {
        // Same construction as the IEnumerable overload, for a source that is produced
        // asynchronously.
        return new TaskExecutionContext<T>(source, body).WithMaxThreadCount(maxThreadCount)
            .OnTaskCompleted(onTaskCompleted).WithCancellation(token);
    }

    /// <summary>
    /// Awaits the context and throws if any of its tasks failed and it was not cancelled
    /// </summary>
    /// <param name="contextTask"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    /// <exception cref="Error"></exception>
    public static async Task<TaskExecutionContext<T>> Throw<T>(this TaskExecutionContext<T> contextTask)
    {
        // Awaiting the context yields the context itself, whose Error and Cancelled flags are then
        // read.
        var context = await contextTask;
        var error = context.Error;
        // A failure during cancellation is not rethrown: with Cancelled set, the context is
        // returned and the caller must inspect Error itself.
        if (error != null && !context.Cancelled)
            throw new Error("Failed to run all tasks.", error);
        return context;
    }

    public static async Task WhenAll(this Task a, IEnumerable<Action> tasks)
    {
        // Each action is queued on the thread pool, so they may run in parallel; if any throws,
        // the await rethrows the first exception after all have ended.
        await Task.WhenAll(tasks.Select(task=>Task.Run(task)));
    }

    public static async Task WhenAll(this Task a, IEnumerable<Expression<Action>> tasks)
    {
        // Each expression is compiled to a delegate before being queued, which costs one
        // compilation per action per call.
        await Task.WhenAll(tasks.Select(task => Task.Run(task.Compile())));
    }
    
    /// <summary>
    /// If the task takes over the timeout it will throw an exception
    /// </summary>
    /// <param name="task"></param>
    /// <param name="token"></param>
    /// <param name="timeout"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    /// <exception cref="TimeoutException"></exception>
    public static async Task<T> OrTimeout<T>(this Task<T> task,
        CancellationToken token, TimeSpan? timeout = null)
    {
        timeout ??= TimeSpan.FromMinutes(1);
        // Races the task against a delay. If the token is cancelled first, the delay wins and this
        // path also throws TimeoutException rather than OperationCanceledException. The losing
        // task is not cancelled, so on timeout the original keeps running. Example: with a 30
        // second timeout and a task finishing at 10 seconds, its result is returned; awaiting it
        // again rethrows its own exception if it failed.
        if (await Task.WhenAny(task, 
                Task.Delay(timeout.GetValueOrDefault(), token)) == task)
            return await task;
        throw new TimeoutException("The operation has timed out.");
    }

    /// <summary>
    /// If the task takes over the timeout it will throw an exception
    /// </summary>
    /// <param name="task"></param>
    /// <param name="token"></param>
    /// <param name="timeout"></param>
    /// <exception cref="TimeoutException"></exception>
    public static async Task OrTimeout(this Task task, CancellationToken token,
        TimeSpan? timeout = null)
    {
        timeout ??= TimeSpan.FromMinutes(1);
        // Same race as the generic overload; awaiting the winning task again is what surfaces its
        // exception.
        if (await Task.WhenAny(task, 
                Task.Delay(timeout.GetValueOrDefault(), token)) == task)
            await task;
        else
            throw new TimeoutException("The operation has timed out.");
    }
    
    /// <summary>
    /// Lets a sequence of tasks be awaited directly, yielding their results in input order.
    /// </summary>
    public static TaskAwaiter<T[]> GetAwaiter<T>(this IEnumerable<Task<T>> tasks)
    {
        return Task.WhenAll(tasks).GetAwaiter();
    }

    public static TaskAwaiter GetAwaiter(this IEnumerable<Task> tasks)
    {
        return Task.WhenAll(tasks).GetAwaiter();
    }

    public static TaskAwaiter GetAwaiter(this CancellationToken cancellationToken)
    {
        // An already cancelled token completes at once without throwing, while a token cancelled
        // later ends the infinite delay as canceled, so the await throws TaskCanceledException. A
        // token that can never be cancelled, such as CancellationToken.None, waits forever.
        if (cancellationToken.IsCancellationRequested)
            return Task.CompletedTask.GetAwaiter();
        return Task.Delay(-1, cancellationToken).GetAwaiter();
    }

    public static TaskAwaiter GetAwaiter(this CancellationTokenSource cancellationTokenSource)
    {
        return cancellationTokenSource.Token.GetAwaiter();
    }

    /// <summary>
    /// The returned task never completes successfully: it stays pending until the token is
    /// cancelled and then ends Canceled.
    /// </summary>
    public static Task AsTask(this CancellationToken cancellationToken) => Task.Delay(-1, cancellationToken);
    
    /// <summary>
    /// Awaiting forces Value, so the task is created on the first await and shared by later awaits.
    /// </summary>
    public static TaskAwaiter<T> GetAwaiter<T>(this Lazy<Task<T>> lazy) => lazy.Value.GetAwaiter();
    
    [DebuggerNonUserCode, DebuggerHidden]
    public static void ThrowIfFailed(this Models.Processing.ActionState state, Error error)
    {
        // The Error is built by the caller before this check, even when the state succeeds.
        if (state.IsFailure())
            throw error;
    }

    public static async Task<IActionResult> AsActionResult(this Task task)
    {
        try
        {
            await task;
            return new OkResult();
        }
        catch (Error)
        {
            // An Error is rethrown unchanged so it keeps its details; only other exceptions become
            // a returned Error, which here serves as the IActionResult.
            throw;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
    public static async Task<IActionResult> AsActionResult<T>(this Task<T> task)
    {
        try
        {
            var result = await task;
            // Success wraps the value, even null, in an OkObjectResult.
            return new OkObjectResult(result);
        }
        catch (Error)
        {
            throw;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
    [DebuggerNonUserCode, DebuggerHidden]
    public static IActionResult Throw(this IActionResult actionResult)
    {
        try
        {
            // A result that reports failure becomes a thrown Error built from it; a successful one
            // is returned unchanged.
            if (actionResult.IsFailure())
                throw new Error(actionResult);

            return actionResult;
        }
        catch (Error)
        {
            throw;
        }
        catch (Exception e)
        {
            // Any other exception, including one from the failure check, is wrapped in Error so
            // callers only need to catch Error.
            throw new Error(e);
        }
    }
    
    [DebuggerNonUserCode, DebuggerHidden]
    public static async Task<IActionResult> Throw(this Task<IActionResult> task)
    {
        try
        {
            // Exceptions from the awaited task itself also reach these handlers, so a faulted task
            // surfaces as Error too.
            var response = await task;
            if (response.IsFailure()) 
                throw new Error(response);
                
            return response;
        }
        catch (Error)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new Error(e);
        }
    }

    [DebuggerNonUserCode, DebuggerHidden]

    public static async Task<TReturn> Throw<TReturn>(this Task<IActionResult> task)
    {
        try
        {
            // Reuses the failure check above, then converts the successful result with As; an
            // exception from the conversion is also wrapped in Error.
            var response = await task.Throw();
            return response.As<TReturn>();
        }
        catch (Error)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new Error(e);
        }
    }

    [DebuggerNonUserCode, DebuggerHidden]
    public static async Task<T> NoThrow<T>(this Task<T> task)
    {
        try
        {
            // Every exception is swallowed here, including OperationCanceledException.
            return await task;
        }
        catch
        {
            try
            {
                // A generic type that itself implements IEnumerable, such as List<string> or
                // List<int>, gets a new empty instance. A type without a parameterless
                // constructor falls through to default.
                var returnType = typeof(T).GetGenericArguments().FirstOrDefault();
                // For example, List<string> yields an empty list, while string and int[] have no
                // generic arguments and yield null.
                if (returnType != null && typeof(T).GetInterfaces().Any(x => x == typeof(IEnumerable)))
                    return (T)Activator.CreateInstance(typeof(T));
            }
            catch
            {
                //Well, then it wasn't an enumerable
            }
            return default;
        }
    }

    [DebuggerNonUserCode, DebuggerHidden]
    public static async Task NoThrow(this Task task)
    {
        try
        {
            // Any failure, including cancellation, is discarded, so the returned task always
            // completes successfully.
            await task;
        }
        catch
        {
            
        }
    }

    [DebuggerNonUserCode, DebuggerHidden]
    public static async Task NoThrow(this ValueTask task)
    {
        try
        {
            await task;
        }
        catch
        {
            
        }
    }

    [DebuggerNonUserCode, DebuggerHidden]
    public static async Task<T> NoThrow<T>(this ValueTask<T> task) 
        where T : class
    {
        try
        {
            return await task;
        }
        catch
        {   
            // This copy has no inner try, so an instance is only created for a concrete type
            // with a public parameterless constructor.
            var returnType = typeof(T).GetGenericArguments().FirstOrDefault();
            // The IEnumerable check looks at the first generic argument, not at T: for
            // List<string> the argument string is enumerable, so an empty list is returned, while
            // for List<int> null is returned.
            if (returnType != null && returnType.GetInterfaces().Any(x => x == typeof(IEnumerable))
                && !typeof(T).IsAbstract && typeof(T).GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(typeof(T)) as T;
            return default;
        }
    }

    public static async Task<IActionResult> AsActionResult(this Task<IdentityResult> identityResultTask)
    {
        try
        {
            var identityResult = await identityResultTask;
            // The conversion of the finished identity result is shared with the overload below.
            return await identityResult.AsActionResult();
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
    
#pragma warning disable CS1998
    /// <summary>
    /// The body contains no await, hence the suppressed warning; being async lets it be awaited
    /// like the other AsActionResult overloads.
    /// </summary>
    public static async Task<IActionResult> AsActionResult(this IdentityResult identityResult)
#pragma warning restore CS1998
    {
        try
        {
            if (identityResult.Succeeded)
                return new OkResult();
            var error = new Error();
            var firstError = identityResult.Errors.FirstOrDefault();
            // Title and Detail come from the first error only; with no errors they stay null and
            // the Errors collection is never created.
            error.Title = firstError?.Code;
            error.Detail = firstError?.Description;
            foreach (var identityError in identityResult.Errors)
                (error.Errors ??= new()).Add(identityError.Code, [identityError.Description]);
            return error;
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }
    
    public static async Task<IActionResult> And(this Task<IActionResult> task1, 
        Task<IActionResult> task2)
    {
        // Both tasks finish before either result is read; an exception from either is thrown as by
        // Task.WhenAll.
        await Task.WhenAll(task1, task2);
        var error = await task1;
        // task1 is returned if it failed, otherwise task2's result, failed or not.
        if (error.IsFailure())
            return error;
        return await task2;
    }

    /// <summary>
    /// A null date means no wait.
    /// </summary>
    public static Task WaitUntil(this DateTimeOffset? date, CancellationToken cancellationToken) => 
        date == null ? Task.CompletedTask : WaitUntil(date.Value, cancellationToken);

    public static async Task WaitUntil(this DateTimeOffset date, CancellationToken cancellationToken)
    {
        try
        {
            var time = date - DateTimeOffset.UtcNow;
            // A date already past or a token already cancelled returns at once. Example: a date
            // five seconds ahead waits about five seconds.
            if (time <= TimeSpan.Zero || cancellationToken.IsCancellationRequested)
                return;
            // Cancellation during the delay is swallowed by the catch below, so the task ends
            // normally either way and callers cannot tell an early exit from reaching the date.
            await Task.Delay(time, cancellationToken);
        }
        catch
        {
        }
    }
    
    public static CancellationToken Cancel(this CancellationToken cancellation, TimeSpan timeout)
    {
        // The returned token fires when the original one is cancelled or when the timeout elapses,
        // whichever comes first; the linked source is not returned to the caller.
        var tokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellation);
        tokenSource.CancelAfter(timeout);
        return tokenSource.Token;
    }
    public static async Task<(List<T1>, T2)> And<T1, T2>(this IAsyncEnumerable<T1> task1, Task<T2> task2)
    {
        // The sequence is fully collected before task2 is awaited; a task already started keeps
        // running meanwhile.
        var result1 = await task1.ToListAsync();
        var result2 = await task2;
        return (result1, result2);
    }
    
    public static async Task<(T1, T2)> And<T1, T2>(this Task<T1> task1, Task<T2> task2)
    {
        // Waiting on both first means neither result is read before both are done, so the later
        // awaits complete immediately.
        await Task.WhenAll(task1, task2);
        return (await task1, await task2);
    }
    
    public static async Task<(T1, T2, T3)> And<T1, T2, T3>(this Task<T1> task1, Task<T2> task2, Task<T3> task3)
    {
        await Task.WhenAll(task1, task2, task3);
        return (await task1, await task2, await task3);
    }
    
    public static async Task<(T1, T2, T3, T4)> And<T1, T2, T3, T4>(this Task<T1> task1, Task<T2> task2, Task<T3> task3, Task<T4> task4)
    {
        await Task.WhenAll(task1, task2, task3, task4);
        return (await task1, await task2, await task3, await task4);
    }
    
    public static async Task<(List<T1>, T2, T3)> And<T1, T2, T3>(this IAsyncEnumerable<T1> task1, Task<T2> task2, Task<T3> task3)
    {
        // The two tasks are awaited before the sequence is enumerated, so a failure in either
        // means the sequence is never read.
        await Task.WhenAll(task2, task3);
        var result1 = await task1.ToListAsync();
        var result2 = await task2;
        var result3 = await task3;
        return (result1, result2, result3);
    }

    public static async Task OnError(this Task task, Action<Exception> onError)
    {
        try
        {
            await task;
        }
        catch (Exception e)
        {
            // The exception goes to the callback, if any, and is not rethrown.
            onError?.Invoke(e);
        }
    }

    public static async Task<T> OnError<T>(this Task<T> task, Action<Exception> onError)
    {
        try
        {
            return await task;
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
            // A failed task yields default, such as null or 0, which callers cannot tell apart
            // from a real default result.
            return default(T);
        }
    }

    public static async Task Then(this Task task, Action<Exception> onError)
    {
        try
        {
            await task;
        }
        catch(Exception e)
        {
            onError?.Invoke(e);
        }
    }

    public static async Task Then(this Task task, Action action, Action<Exception> onError = null)
    {
        try
        {
            await task;
            // The action runs only after success, and an exception thrown by the action also goes
            // to onError.
            action();
        }
        catch(Exception e)
        {
            onError?.Invoke(e);
        }
    }

    public static async Task Then<T>(this Task<T> task, Action<T> action, Action<Exception> onError = null)
    {
        try
        {
            var _action = action;
            _action(await task);
        }
        catch(Exception e)
        {
            onError?.Invoke(e);
        }
    }

    public static async Task<TResult> Then<T, TResult>(this Task<T> task, Func<T, TResult> action, Action<Exception> onError = null, CancellationToken token = default)
    {
        try
        {
            if (token != default && token != CancellationToken.None)
            {
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(token);
                // WhenAny returns whichever task finishes first and Unwrap exposes it; if the
                // token is cancelled first, the await throws, onError gets the exception and
                // default is returned.
                await Task.WhenAny(task, linked.Token.AsTask()).Unwrap();
            }
            else await task;
            // Result does not block because only a completed task reaches this line; a faulted
            // task has already thrown at the await.
            return action(task.Result);
        }
        catch(Exception e)
        {
            onError?.Invoke(e);
        }
        // Reached only after an exception, so callers receive default, such as null.
        return default;
    }

    public static async Task<TResult> Then<T, TResult>(this Task<T> task, Func<T, Task<TResult>> action, Action<Exception> onError = null, CancellationToken token = default)
    {
        try
        {
            if (token != default && token != CancellationToken.None)
            {
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(token);
                await Task.WhenAny(task, linked.Token.AsTask()).Unwrap();
            }
            else await task;
            // The action's own task is awaited without the token.
            return await action(task.Result);
        }
        catch(Exception e)
        {
            onError?.Invoke(e);
        }
        return default;
    }

    public static async Task<(T1, T2)> Then<T1, T2>(this Task<T1> task1, Task<T2> task2, Func<T1, T2, (T1, T2)> action, Action<Exception> onError = null)
    {
        try
        {
            // Tasks are awaited in order; if task1 fails, task2 is not awaited here and any
            // exception it has goes unobserved.
            var result1 = await task1;
            T2 result2;
            result2 = await task2;
            return action(result1, result2);
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
        }
        // Any failure returns a tuple of default values.
        return default;
    }

    public static async Task<(T1, T2)> Then<T1, T2>(this Task<T1> task1, Task<T2> task2, Action<Exception> onError = null)
    {
        try
        {
            var result1 = await task1;
            T2 result2;
            result2 = await task2;
            return (result1, result2);
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
        }
        return default;
    }

    public static async Task<(T1, T2, T3)> Then<T1, T2, T3>(this Task<T1> task1, Task<T2> task2, Task<T3> task3, Action<Exception> onError = null)
    {
        try
        {
            var result1 = await task1;
            var result2 = await task2;
            T3 result3;
            result3 = await task3;
            return (result1, result2, result3);
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
        }
        return default;
    }

    public static async Task<(T1, T2, T3, T4)> Then<T1, T2, T3, T4>(this Task<T1> task1, Task<T2> task2, Task<T3> task3, Task<T4> task4, Action<Exception> onError = null)
    {
        try
        {
            // ConfigureAwait(false) lets each continuation run without returning to the captured
            // context.
            var result1 = await task1.ConfigureAwait(false);
            var result2 = await task2.ConfigureAwait(false);
            var result3 = await task3.ConfigureAwait(false);
            T4 result4;
            result4 = await task4.ConfigureAwait(false);
            return (result1, result2, result3, result4);
        }
        catch (Exception e)
        {
            onError?.Invoke(e);
        }
        return default;
    }
}
