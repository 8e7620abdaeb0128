namespace galneTra.App.Network.Diagnostics;

/// <summary>
/// The outcome of one network check or fix: whether it passed, and the text shown for it.
/// </summary>
public class DiagnosticResult
{
    public bool Passed { get; init; }

    public string Message { get; init; } = string.Empty;
}
