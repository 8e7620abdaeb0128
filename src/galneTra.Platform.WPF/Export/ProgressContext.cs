/*
 * Carries export progress state through a chain of With calls that each set fields on this struct
 * and return a copy, so callers must keep the returned value. The error stack is a reference
 * shared by all copies, while title, subtitle, value, maximum and the cancel flag belong to each
 * copy.
 */
using galneTra.Platform.Standard.Models;

namespace galneTra.Platform.WPF.Export;

public struct ProgressContext
{
    public string? Title { get; private set; }
    public string? SubTitle { get; private set; }
    public int Value { get; private set; }
    public int? Max { get; private set; }
    private Action? _onCanceled;
    private readonly Stack<Error> _errors;

    public ProgressContext(Action? onCanceled)
    {
        _errors = new Stack<Error>();
        _onCanceled = onCanceled;
    }

    public ProgressContext With(string? title, string? subTitle, int value, int? max)
    {
        Title = title;
        SubTitle = subTitle;
        Value = value;
        Max = max;
        return this;
    }
    
    public ProgressContext With(string? title, string? subTitle, int value)
    {
        Value = value;
        Title = title;
        SubTitle = subTitle;
        return this;
    }
    
    public ProgressContext With(string? title, string? subTitle)
    {
        Title = title;
        SubTitle = subTitle;
        return this;
    }
    
    public ProgressContext With(int value)
    {
        Value = value;
        return this;
    }
    
    public ProgressContext WithMax(int? max)
    {
        Max = max;
        return this;
    }
    
    /// <summary>
    /// Sets the flag only on this copy and the value it returns; copies taken earlier still report
    /// not canceled.
    /// </summary>
    public ProgressContext Cancel()
    {
        IsCanceled = true;
        _onCanceled?.Invoke();
        return this;
    }

    public ProgressContext OnError(Error error)
    {
        _errors.Push(error);
        return this;
    }

    public ProgressContext OnCanceled(Action onCanceled)
    {
        _onCanceled = onCanceled;
        return this;
    }
        
    public bool IsCanceled { get; private set; }
    public bool HasError => _errors.Count > 0;
    /// <summary>
    /// Reading this property pops the stack, so each read returns the newest queued error once and
    /// the next read returns the one before it.
    /// </summary>
    public Error? Error => _errors.Count > 0 ? _errors.Pop() : null;
}
