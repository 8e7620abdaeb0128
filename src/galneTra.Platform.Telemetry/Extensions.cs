/*
 * Adds ILogger helpers that run an action or await a task, log any exception, and call optional
 * error and completion callbacks. It also adds shorthands that log with event id zero. GetDetails
 * maps an exception to an HTTP status, a localized title and a detail. Error(Exception) packs that
 * triple into an Error with the type name and stack trace, which is the shape
 * DefaultExceptionHandler returns to clients.
 */
namespace galneTra.Platform.Telemetry;

using System.Diagnostics;
using System.Net;
using System.Security;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging;
using Standard;
using Standard.Extensions;
using Standard.Models;

public static class Extensions
{
    /// <summary>
    /// Runs the action and drops any exception without logging it; the returned task is already
    /// complete because all work runs synchronously.
    /// </summary>
    public static Task Ignore(this ILogger logger, Action? action)
    {
        try
        {
            action?.Invoke();
        }
        catch {}

        return Task.CompletedTask;
    }

    /// <summary>
    /// Logs the exception and passes it to onError instead of rethrowing; a null action does
    /// nothing.
    /// </summary>
    public static Task Catch(this ILogger logger, Action? action, Action<Exception?>? onError = null)
    {
        try
        {
            action?.Invoke();
        }
        catch (Exception e)
        {
            logger.Error(e);

            onError?.Invoke(e);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// onComplete runs in finally, after onError, whether or not the action threw.
    /// </summary>
    public static void Catch(this ILogger logger, Action action, Action? onComplete, Action<Exception?>? onError = null)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            logger.Error(e);

            onError?.Invoke(e);
        }
        finally
        {
            onComplete?.Invoke();
        }
    }

    /// <summary>
    /// Awaiting inside the try catches the task's failure however it arose; if onError itself
    /// throws, onComplete still runs before that exception propagates.
    /// </summary>
    public static async Task Catch(this ILogger logger, Task action, Action? onComplete = null, Action<Exception>? onError = null)
    {
        try
        {
            await action;
        }
        catch (Exception e)
        {
            logger.Error(e);

            onError?.Invoke(e);
        }
        finally
        {
            onComplete?.Invoke();
        }
    }

    /// <summary>
    /// Returns default(T) after a failure, so a null result can mean either a null value or a
    /// caught exception.
    /// </summary>
    public static async Task<T?> Catch<T>(this ILogger logger, Task<T> action, Action? onComplete = null, Action<Exception?>? onError = null)
    {
        try
        {
            return await action;
        }
        catch (Exception e)
        {
            logger.Error(e);

            onError?.Invoke(e);
        }
        finally
        {
            onComplete?.Invoke();
        }

        return default(T);
    }

    public static void Error(this ILogger logger, Exception e)
    {
        logger.LogError(0, e, e.Message);
    }

    public static void Error(this ILogger logger, Exception e, string message)
    {
        logger.LogError(0, e, message);
    }

    public static void Info(this ILogger logger, params object[] args)
    {
        // Needs at least one argument: the first serves as the message template and the rest
        // as its values.
        logger.LogInformation(0, args[0]?.ToString(), args.Skip(1).ToArray());
    }

    public static void Warn(this ILogger logger, Exception e)
    {
        logger.LogWarning(0, e, e.Message);
    }

    public static void Warn(this ILogger logger, string? message)
    {
        logger.LogWarning(0, message);
    }

    public static void UseRequestLogger(this IApplicationBuilder app)
    {
        app.UseMiddleware<RequestLoggingMiddleware>();
    }

    /// <summary>
    /// Cases are tried in order, so the first match wins. EF's DbUpdateConcurrencyException is
    /// checked before the DbUpdateException it derives from. For example, ArgumentNullException
    /// passes every earlier check and returns 400 with the input-error title and its message.
    /// </summary>
    public static (HttpStatusCode, string, string) GetDetails(this Exception exception, string? detail = null)
    {
        var status = HttpStatusCode.BadRequest;
        string title = Lang.An_error_occurred;

        if (exception is DbUpdateConcurrencyException)
        {
            status = HttpStatusCode.Conflict;
            title = Lang.Concurrency_Error;

            // Replaces any detail the caller supplied; both format holes receive line breaks.
            detail = string.Format(Lang.The_record_you_attempted_to_edit_was_modified_by_another_user_after_you_got_the_original_value__0_The_edit_operation_was_canceled_and_the_current_values_in_the_database_have_been_displayed__1_If_you_still_want_to_edit_this_record__click_the_Save_button_again_,
                Environment.NewLine, Environment.NewLine);

            return (status, title, detail);
        }

        if (exception is DbUpdateException update)
        {
            var entity = update.Entries.FirstOrDefault()?.Entity;

            // Keeps a caller's detail; otherwise it names the first failed entry's entity, and a
            // missing entry leaves the hole empty.
            detail ??= string.Format(Lang.Error_saving__0__to_the_database_, entity?.GetType().Kind().GetName());

            return (status, title, detail);
        }

        // Any InvalidOperationException becomes 404, with its message as the title and, when no
        // detail was supplied, as the detail too.
        if (exception is InvalidOperationException x)
        {
            status = HttpStatusCode.NotFound;

            title = x.Message ?? Lang.Not_Found;

            detail ??= x.Message;

            return (status, title, detail);
        }

        switch (exception)
        {
            // An Error exception carries its own status, title and detail, and a missing status
            // falls back to 400; the caller's detail is not used.
            case Error error:

                return (error.Status ?? HttpStatusCode.BadRequest, error.Title, error.Detail);

            default:

                // Cancellation is checked before timeout, so an exception matching both reports as
                // cancelled; both map to 408.
                if (exception.IsCancellation())
                {
                    return (HttpStatusCode.RequestTimeout, Lang.The_operation_was_cancelled, exception.Message);
                }

                if (exception.IsTimeout())
                {
                    return (HttpStatusCode.RequestTimeout, Lang.A_timeout_occurred, exception.Message);
                }

                break;
        }

        // The remaining types map to fixed statuses with the exception message as detail, ignoring
        // the detail argument. Subclasses land in their base type's case, for example
        // ArgumentNullException in ArgumentException.
        switch (exception)
        {
            case HttpRequestException:
                return (HttpStatusCode.BadRequest, Lang.A_network_error_occurred, exception.Message);

            case AggregateException:
                return (HttpStatusCode.BadRequest, Lang.An_error_occurred, exception.Message);

            case UnauthorizedAccessException:
                return (HttpStatusCode.Forbidden, Lang.You_are_not_authorized_to_view_this_data_or_perform_this_action, exception.Message);

            case SecurityException:
                return (HttpStatusCode.Forbidden, Lang.You_are_not_authorized_to_view_this_data_or_perform_this_action, exception.Message);

            case NotImplementedException:
                return (HttpStatusCode.NotImplemented, Lang.This_feature_is_not_implemented, exception.Message);

            case NotSupportedException:
                return (HttpStatusCode.BadRequest, Lang.This_feature_is_not_supported, exception.Message);

            case ArgumentException:
                return (HttpStatusCode.BadRequest, Lang.An_input_error_occurred, exception.Message);

            case InvalidOperationException:
                return (HttpStatusCode.NotFound, Lang.An_error_occurred, exception.Message);
        }

        // Anything else becomes 400 with the generic error title.
        return (HttpStatusCode.BadRequest, Lang.An_error_occurred, exception.Message);
    }

    /// <summary>
    /// Type holds the short type name. StackTrace is filled here from the demystified trace, and
    /// DefaultExceptionHandler clears it before writing the response.
    /// </summary>
    public static Error Error(this Exception exception, string? detail = null)
    {
        var (status, title, details) = exception.GetDetails(detail);

        return new()
        {
            Status = status,
            Title = title,
            Detail = details,
            Type = exception.GetType().Name,
            StackTrace = exception.Demystify().ToString()
        };
    }
}
