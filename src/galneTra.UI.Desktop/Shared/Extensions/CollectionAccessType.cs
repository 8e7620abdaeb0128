#region Header
// CommConfig project - CollectionAccessType.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>Idicates the type of access to collection</summary>
[System.Flags]
public enum CollectionAccessType {
    /// <summary>No access It will produce Highlighted code </summary>
    None = 0,

    /// <summary>Method doesn't modify contents of collection or its items</summary>
    Read = 1,

    /// <summary>Method doesn't modify collection itself but modifies its items (call item's methods)</summary>
    ModifyExistingContent = 2,

    /// <summary>Method doesn't modify collection itself but modifies its items (Change collection)</summary>
    UpdatedContent = ModifyExistingContent | 4,
}
#endregion
