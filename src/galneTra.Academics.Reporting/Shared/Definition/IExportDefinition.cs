/*
 * Contract for a tabular export source. Rows arrive as an async stream of List<object> cell values
 * in header order. The source also supplies header names, title text and functions that compute
 * extra rows. The default methods forward progress, cancellation and error updates to
 * ProgressAction through ProgressContext. Each does nothing when ProgressAction is null and
 * returns the same instance for chaining. With(token) sets the ProgressContext that the other
 * helpers build on.
 */
namespace galneTra.Academics.Reporting.Shared.Definition;

using galneTra.Academics.ViewModels.Reports;
using galneTra.Platform.Standard.Models;

public interface IExportDefinition : IAsyncEnumerable<List<object>>, IAsyncDisposable
{
    protected internal string Name { get; }
    
    protected internal string Title { get; }
    
    protected internal string SubTitle { get; }
    protected internal IEnumerable<string> Headers { get; }

    /// <summary>
    /// Each function receives a header name and all rows read so far, and returns the cell value
    /// for that column.
    /// </summary>
    protected internal List<Func<string, List<List<object>>, object>> AdditionalRows { get; }

    internal ProgressContext ProgressContext { get; set; }

    internal Action<ProgressContext> ProgressAction { get; set; }

    Task<bool> IsEmpty();

    protected internal IExportDefinition With(CancellationToken token)
    {
        // Replaces any earlier context with one holding a callback that throws
        // OperationCanceledException once the token is cancelled.
        this.ProgressContext = new ProgressContext(() => token.ThrowIfCancellationRequested());
        return this;
    }

    /// <summary>
    /// The title, subtitle and value overloads each derive a new context via ProgressContext.With
    /// and pass it to ProgressAction.
    /// </summary>
    protected internal IExportDefinition WithProgress(string title, string subTitle, int value)
    {
        if (ProgressAction != null)
            ProgressAction(this.ProgressContext.With(title, subTitle, value));
        return this;
    }

    protected internal IExportDefinition WithProgress(string title, string subTitle)
    {
        if (ProgressAction != null)
            ProgressAction(this.ProgressContext.With(title, subTitle));
        return this;
    }

    protected internal IExportDefinition OnProgress(int value)
    {
        if (ProgressAction != null)
            ProgressAction(this.ProgressContext.With(value));
        return this;
    }

    protected internal IExportDefinition Cancel()
    {
        if (ProgressAction != null)
            ProgressAction(this.ProgressContext.Cancel());
        return this;
    }
    protected internal IExportDefinition OnError(Error error)
    {
        if (ProgressAction != null)
            ProgressAction(this.ProgressContext.OnError(error));
        return this;
    }
}
