#region Header
// CommConfig project - ImplicitUseKindFlags.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>Apply to attribute instead of using inheritance1.</summary>
[System.Flags]
public enum ImplicitUseKindFlags {
    /// <summary>method is used implicitly (e.g. <c>[Providesjs("Click")]</c>)Uses simple Access flag.</summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

    /// <summary> place <c>[Providesjs("")]</c> to elements that could be accessed implicitly.</summary>
    Access = 1,

    /// <summary>place <c>[Providesjs(ImplicitUseKindFlags.Assign)]</c> to fields that could be assigned implicitly.Useful when controls have their properties set in Designer.</summary>
    Assign = 2,

    /// <summary>Only entity marked with attribute considered used
    /// Indicates implicit instantiation of a type with fixed constructor signature
    /// That means any unused constructor parameters wont be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,

    /// <summary>Indicates implicit instantiation of a type</summary>
    InstantiatedNoFixedConstructorSignature = 8,
}
#endregion
