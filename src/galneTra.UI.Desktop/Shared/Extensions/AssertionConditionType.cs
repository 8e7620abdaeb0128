#region Header
// CommConfig project - AssertionConditionType.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;
/// <summary>Assertion types to provide highlighting code analysis</summary>
public enum AssertionConditionType {
    /// <summary>Assume condition to be TRUE</summary>
    IS_TRUE = 0,

    /// <summary>Assume condition to be FALSE</summary>
    IS_FALSE = 1,

    /// <summary>Assume object to be null</summary>
    IS_NULL = 2,

    /// <summary>Assume object to be not null</summary>
    IS_NOT_NULL = 3,
}
#endregion
