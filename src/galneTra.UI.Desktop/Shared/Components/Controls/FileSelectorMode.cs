#region Header
// galneTra project - FileSelectorMode.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Components.Controls;

/// <summary>Represents a mode in file selector.</summary>
public enum FileSelectorMode {
    /// <summary>I am selecting file to Open.</summary>
    Open,

    /// <summary>I am assigning file path to Save.</summary>
    Save,
}
#endregion
