#region Header
// galneTra project - StartWith.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Components.Controls.Base;

/// <summary>Represents a position in collection item.</summary>
public enum StartWith {
    /// <summary>Position at First Item in collection.</summary>
    FirstItem,

    /// <summary>Position at Last Item in collection.</summary>
    LastItem,
}
#endregion
