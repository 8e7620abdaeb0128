#region Header
// CommConfig project - ImplicitUseTargetFlags.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>
/// Default equals Itself (1), and WithMembers is Itself | Members (3), so it covers the element and
/// its members but not inheritors (4).
/// </summary>
[System.Flags]
/// <summary>Select the scope of meaning to an application element(eg. <c>[UsedImplicitly (ImplicitUseTargetFlags.WithMembers)]</c> )</summary>
public enum ImplicitUseTargetFlags {
    /// <summary>Element</summary>
    Default = Itself,

    /// <summary>Element</summary>
    Itself = 1,

    /// <summary>Element of enum, class's members</summary>
    Members = 2,

    /// <summary>Inheritors of class</summary>
    WithInheritors = 4,

    /// <summary>Element of enum, class and its members</summary>
    WithMembers = Itself | Members
}
#endregion
