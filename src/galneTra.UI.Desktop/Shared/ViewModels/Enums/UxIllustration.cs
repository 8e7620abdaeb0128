#region Header
// CommConfig project - UxIllustration.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.ViewModels.Enums;

/// <summary>Represents a SVG image.</summary>
public enum UxIllustration {
    /// <summary>Represents a default svg.</summary>
    EmptyState,

    /// <summary>Represents an error.</summary>
    ErrorState,

    /// <summary>No student.</summary>
    NoStudentState,

    /// <summary>NotFound svg.</summary>
    NotFoundState,

    /// <summary>EmptySchedule</summary>
    EmptySchedule,
}
#endregion
