#region Header
// CommConfig project - IHaveIcon.cs
// 
// 
// 
#endregion
#region Code
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Shared.Components;

/// <summary> Represents a component that has a <see cref="PackIconKind"/>. </summary>
internal interface IHaveIcon {
    #region Properties
    /// <summary>Represents the icon of a component</summary>
    PackIconKind Icon {
        // Settable, so the icon of a component can change after it is created.
        get;
        set;
    }
    #endregion
}
#endregion
