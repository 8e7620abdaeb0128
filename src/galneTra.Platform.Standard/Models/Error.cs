/*
 * An exception that is also an ASP.NET Core action result and carries problem-details fields:
 * type, title, detail, HTTP status and per-field error lists. Its constructors turn other Errors,
 * plain exceptions, status-code results or whole lists of results into that one shape. Static
 * members build or throw common cases. Detail and Transient work out a value from the other fields
 * when none was set. Equality and hashing go by Status when it is present, and by title, detail
 * and type otherwise.
 */
using System.Collections;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Infrastructure;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Http;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;

namespace galneTra.Platform.Standard.Models;

/// <summary>
/// The debugger summary shows whether the status is in the 2xx range, next to the title.
/// </summary>
[DebuggerDisplay("Succeed: {Succeed} {Title}")]
public class Error : Exception, IActionResult, IHaveId
{
    /// <summary>
    /// Null means the Detail getter falls back to a summary of Errors or a generic message, so
    /// assigning null restores that fallback.
    /// </summary>
    private string? _detail;
    /// <summary>
    /// Null means Transient is worked out from Status; any assigned value overrides that.
    /// </summary>
    private bool? _transient;
    private string? qq;

    /// <summary>
    /// Writes the error itself as the response body with the problem+json content type, using
    /// Status as the HTTP code; a null Status leaves the code unset on the ObjectResult.
    /// </summary>
    public Task ExecuteResultAsync(ActionContext context)
    {
        var result = new ObjectResult(this)
        {
            StatusCode = (int?)Status
        };
        result.ContentTypes.Add("application/problem+json");

        return result.ExecuteResultAsync(context);
    }

    /// <summary>
    /// Transient reports false by default for these statuses and true for every other one.
    /// </summary>
    private readonly HttpStatusCode[] _permanentStatusCodes =
    [
        HttpStatusCode.BadRequest, HttpStatusCode.NotFound, HttpStatusCode.Unauthorized,
        HttpStatusCode.Forbidden
    ];

    public Error()
    {
    }

    /// <summary>
    /// From another Error every problem field is copied; from other status-code results only the
    /// number is taken; any other result keeps the defaults of 400 and the generic title.
    /// </summary>
    public Error(IActionResult actionResult)
    {
        if (actionResult is Error)
        {
            var error = (Error)actionResult;
            Id = error.Id;
            Title = error.Title ?? Lang.Error;
            Detail = error.Detail
                     ?? (error.GetBaseException().Message.IsEmpty() ? Lang.Something_went_wrong : error.GetBaseException().Message);
            Status = error.Status;
            Type = error.Type;
            Errors = error.Errors;
            StackTrace = error.StackTrace;
        }
        else if (actionResult is IStatusCodeActionResult)
        {
            var statusCodeResult = (IStatusCodeActionResult)actionResult;
            Status = (HttpStatusCode?)statusCodeResult.StatusCode;
        }
    }

    /// <summary>
    /// The message passed to the base is not what Message returns, because Message is overridden to
    /// give ToString. A non-Error exception takes its title from its own message and its detail
    /// from the innermost exception. Cancellation and timeout map to 408 and anything else maps to
    /// 500.
    /// </summary>
    public Error(Exception exception) : base(exception.Message)
    {
        if (exception is Error error)
        {
            Id = error.Id;
            Title = error.Title ?? Lang.Error;
            Detail = error.Detail
                     ?? (error.GetBaseException().Message.IsEmpty() ? Lang.Something_went_wrong : error.GetBaseException().Message);
            Status = error.Status;
            Type = error.Type;
            Errors = error.Errors;
            StackTrace = error.StackTrace;
        }
        else
        {
            Title = exception.Message.IsEmpty() ? Lang.Error : exception.Message;
            Detail = exception.GetBaseException().Message.IsEmpty() ? Lang.Something_went_wrong : exception.GetBaseException().Message;
            StackTrace = exception.StackTrace;
            if (exception.IsCancellation() || exception.IsTimeout())
            {
                Status = HttpStatusCode.RequestTimeout;
            }
            else
            {
                Status = HttpStatusCode.InternalServerError;
            }
        }
    }

    public Error(string detail) : base(Lang.Error)
    {
        Detail = detail;
    }

    public Error(string title, string detail) : base(title)
    {
        Title = title;
        Detail = detail;
    }

    public Error(HttpStatusCode status, string detail) : base(Lang.Error)
    {
        Status = status;
        Detail = detail;
    }

    /// <summary>
    /// When exception is an Error its fields replace the detail argument wholesale; otherwise
    /// detail stays, and a null detail falls back to the generic message.
    /// </summary>
    public Error(string detail, Exception exception) : base(detail, exception)
    {
        Detail = detail;
        if (exception is Error error)
        {
            Id = error.Id;
            Title = error.Title ?? Lang.Error;
            Detail = error.Detail
                     ?? (error.GetBaseException().Message.IsEmpty() ? Lang.Something_went_wrong : error.GetBaseException().Message);
            Status = error.Status;
            Type = error.Type;
            Errors = error.Errors;
            StackTrace = error.StackTrace;
        }
        else
        {
            if (Title == null)
            {
                Title = exception.Message;
            }

            _detail ??= Lang.Something_went_wrong;
            StackTrace = exception.StackTrace;
            if (exception.IsCancellation() || exception.IsTimeout())
            {
                Status = HttpStatusCode.RequestTimeout;
            }
            else
            {
                Status = HttpStatusCode.InternalServerError;
            }
        }
    }

    /// <summary>
    /// Only Error instances count; other results in the sequence and a null sequence are ignored.
    /// </summary>
    public Error(IEnumerable<IActionResult> errors)
    {
        var errs = errors?.OfType<Error>().ToList() ?? [];

        if (errs.Count == 0)
        {
            // An empty input means success, so Succeed is true for the combined result.
            Title = Lang.No_validation_errors;
            Detail = null;
            Status = HttpStatusCode.OK;
        }
        else if (errs.Count == 1)
        {
            var error = errs[0];
            Title = error.Title;
            Detail = error.Detail;
            Status = error.Status;
            Errors = error.Errors;
        }
        else
        {
            // Detail is left null so the getter builds its text from the merged Errors.
            Title = Lang.Validation_Error;
            Detail = null;
            Status = HttpStatusCode.BadRequest;
            Errors = [];
            foreach (var error in errs)
            {
                if (error.Errors != null)
                {
                    foreach (var err in error.Errors)
                    {
                        // Union merges messages per key without duplicates: {"Name":["Required"]}
                        // and {"Name":["Required","Too long"]} give Name: Required, Too long.
                        Errors[err.Key] = Errors.TryGetValue(err.Key, out var arr) ? arr.Union(err.Value).ToArray() : err.Value;
                    }
                }
                else if (!string.IsNullOrEmpty(error.Title) && !string.IsNullOrEmpty(error.Detail))
                {
                    // An error without a field map is filed under its title, and its detail is
                    // appended as-is, so repeated details are kept.
                    Errors[error.Title] = Errors.TryGetValue(error.Title, out var arr) ? arr.Append(error.Detail).ToArray() : [error.Detail];
                }
            }
        }
    }

    /// <summary>
    /// Kept out of JSON so the internal id never reaches the response body.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public long Id { get; set; }

    public string? Type { get; set; }

    public string Title { get; set; } = Lang.Error;
    public string Detail
    {
        get
        {
            // With no explicit detail, entries are rendered as "key: v1, v2" and joined by
            // newlines, e.g. "Name: Required" then "Age: Too low".
            if (_detail == null && Errors != null && Errors.Any())
            {
                return Errors.Select(x => x.Key + ": " + string.Join(", ", x.Value)
                ).Join(Environment.NewLine);
            }

            return _detail ?? Lang.Sorry_about_that__Please_try_refreshing_and_contact_us_if_the_problem_persists_;
        }
        set => _detail = value;
    }

    public object? Instance { get; set; }

    public bool Transient
    {
        get
        {
            // A null Status is treated as 400 here, so it counts as permanent.
            if (_permanentStatusCodes.Contains(Status ?? HttpStatusCode.BadRequest))
            {
                return _transient ?? false;
            }

            return _transient ?? true;
        }
        set => _transient = value;
    }

    /// <summary>
    /// Because of this default, any constructor that leaves Status alone gives a failing error,
    /// e.g. new Error("x") is a 400.
    /// </summary>
    public HttpStatusCode? Status { get; set; } = HttpStatusCode.BadRequest;

    [System.Text.Json.Serialization.JsonIgnore]
    public string StackTrace
    {
        // A trace copied from a wrapped exception takes precedence; the base trace is null until
        // the error has been thrown.
        get => qq ?? base.StackTrace!;
        set => qq = value;
    }

    public Dictionary<string, string[]>? Errors { get; set; }

    /// <summary>
    /// Ambiguous is 300, so only 2xx codes succeed; a null Status fails every comparison, which
    /// makes Succeed false and Failed true.
    /// </summary>
    public bool Succeed => Status is >= HttpStatusCode.OK and < HttpStatusCode.Ambiguous;

    public bool Failed => !Succeed;

    public void ThrowIfFailed()
    {
        if (Failed)
        {
            Throw();
        }
    }

    /// <summary>
    /// DoesNotReturn lets flow analysis treat code after a call as unreachable.
    /// </summary>
    [DoesNotReturn]
    public void Throw()
    {
        throw this;
    }

    /// <summary>
    /// Single shared instances; Ok has an empty title and detail, and ToString gives an empty
    /// string for it.
    /// </summary>
    public static readonly Error Ok = new()
    {
        Status = HttpStatusCode.OK,
        Title = string.Empty,
        Detail = string.Empty
    };

    public static readonly Error BadRequest = new()
    {
        Status = HttpStatusCode.BadRequest
    };

    public static readonly Error Forbidden = new()
    {
        Status = HttpStatusCode.Forbidden
    };

    public static readonly Error Unauthorized = new()
    {
        Status = HttpStatusCode.Unauthorized
    };

    /// <summary>
    /// A new instance is built on every access.
    /// </summary>
    public static Error Maintenance => new()
    {
        Status = HttpStatusCode.ServiceUnavailable,
        Title = Lang.ErrWe_are_currently_down_for_a_scheduled_maintenance_and_should_be_back_soon_
    };

    public static void ThrowNotFound<T>()
    {
        new Error(string.Format(Lang.ThrowNotFound__0__Not_Found, typeof(T).Name)) { Status = HttpStatusCode.NotFound }.Throw();
    }

    /// <summary>
    /// The Error return type lets it stand in a return statement, but it never returns normally.
    /// </summary>
    public static Error ThrowForbid()
    {
        throw new Error(Lang.Forbidden) { Status = HttpStatusCode.Forbidden };
    }

    /// <summary>
    /// Returns the 404 without throwing; a null id is formatted as an empty string in the message.
    /// </summary>
    public static Error NotFound<TEntity>(Id? id = null)
    {
        return new Error(string.Format(Lang.NotFound__0__with_Id___1___not_found_, typeof(TEntity).GetName(), id)) { Status = HttpStatusCode.NotFound };
    }

    public static Error NotFound(EntityKind entityKind, Id? id = null)
    {
        return new Error(string.Format(Lang.NotFound__0__with_Id___1___not_found_, entityKind.GetName(), id)) { Status = HttpStatusCode.NotFound };
    }

    /// <summary>
    /// Gives the same 400 as ArgumentException, because the constructor leaves the default status
    /// in place.
    /// </summary>
    public static Error Fail(string message)
    {
        return new Error(message);
    }

    public static Error ArgumentException(string message)
    {
        return new Error(message) { Status = HttpStatusCode.BadRequest };
    }

    /// <summary>
    /// CallerArgumentExpression captures the caller's text, so ThrowIfNull(user) throws "Argument
    /// user cannot be null." as a 400, and NotNull lets the compiler treat the argument as non-null
    /// afterwards.
    /// </summary>
    public static void ThrowIfNull([NotNull] object? argument, [CallerArgumentExpression(nameof(argument))] string? paramName = null)
    {
        if (argument is null)
        {
            new Error($"Argument {paramName} cannot be null.") { Status = HttpStatusCode.BadRequest }.Throw();
        }
    }

    #region System.IException equivalent -----------------------------------------------------------------------------

    /// <summary>
    /// JsonIgnore and NotMapped keep these Exception-style members out of JSON output and out of
    /// entity mapping.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    public Dictionary<string, object>? Extensions { get; set; }

    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    [Obsolete("Use Status property instead")]
    public string? ReasonPhrase { get; set; }

    [Obsolete("Use title instead")]
    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    public override string Message => ToString();

    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    [Obsolete]
    public override IDictionary Data { get; }

    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    [Obsolete]
    public override string Source { get; set; }

    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    [Obsolete]
    public override string HelpLink { get; set; }

    /// <summary>
    /// A new property that hides the base one; an inner exception passed to the base constructor is
    /// not visible through it.
    /// </summary>
    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    public Exception InnerException { get; set; }

    [System.Text.Json.Serialization.JsonIgnore]
    [NotMapped]
    public int HResult { get; set; }

    #endregion System.Exception equivalent -----------------------------------------------------------------------------

    protected bool Equals(Error other)
    {
        // When Status is set, errors compare by status alone, so two different 404s are equal.
        // GetHashCode follows the same rule, so equal errors hash alike.
        if (Status != null || other.Status != null)
        {
            return Status == other.Status;
        }

        return Title == other.Title && _detail == other._detail && Type == other.Type;
    }

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Types must match exactly, so an instance of a subclass never equals a plain Error.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return Equals((Error)obj);
    }

    public override int GetHashCode()
    {
        return Status != null ? Status.GetHashCode() : HashCode.Combine(Title, _detail, Type);
    }

    public override string ToString()
    {
        // Success statuses render as nothing, so a successful Error prints as an empty string.
        if (Status != null && Status.Value.IsOk())
        {
            return string.Empty;
        }

        // Builds the title line, then the detail, then "Status: 404 - NotFound" style lines,
        // followed by the type, the instance, the error list and the trace when each is present.
        var stringBuilder = new StringBuilder();
        stringBuilder.AppendLine(Title);
        if (Detail.NotEmpty())
        {
            stringBuilder.AppendLine($"{Detail}");
        }

        if (Status != null)
        {
            stringBuilder.AppendLine($"{nameof(Status)}: {(int)Status.Value} - {Status}");
        }

        if (Type != null)
        {
            stringBuilder.AppendLine($"{nameof(Type)}: {Type}");
        }

        if (Instance != null)
        {
            stringBuilder.AppendLine($"{nameof(Instance)}: {Instance}");
        }

        if (Errors != null && Errors.Any())
        {
            stringBuilder.AppendLine("Errors:");
            foreach (var extension in Errors)
            {
                stringBuilder.AppendLine($"{extension.Key}: {string.Join(", ", extension.Value)}");
            }
        }

        if (StackTrace.NotEmpty())
        {
            stringBuilder.AppendLine("StackTrace:");
            stringBuilder.AppendLine(StackTrace);
        }

        return stringBuilder.ToString();
    }

    /// <summary>
    /// Lets an Error be used directly as a condition; the result comes from the IsOk extension on
    /// IActionResult.
    /// </summary>
    public static implicit operator bool(Error error)
    {
        return ((IActionResult)error).IsOk();
    }

    /// <summary>
    /// A bare string becomes the detail with the default title and a 400 status, e.g. Error e =
    /// "Name missing" fails.
    /// </summary>
    public static implicit operator Error(string message)
    {
        return new Error(message);
    }
}
