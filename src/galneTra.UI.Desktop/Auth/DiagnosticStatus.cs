#region Header
// galneTraAppDesktop DiagnosticRow.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Auth;

/// <summary>Represents the state of a diagnostic check.</summary>
public enum DiagnosticStatus {
    /// <summary>Diagnostic check not been performed yet.</summary>
    NotRun,

    /// <summary>Diagnostic check is performed successfully.</summary>
    Pass,

    /// <summary>Diagnostic check failed, further troubleshooting needed.</summary>
    Fail,
}
#endregion
