#region Header
// CommConfig project - InjectedRuage.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>Represents the Language added to HTML String.</summary>
public enum InjectedRuage {
    ///<inheritdoc/>
    CSS,

    ///<inheritdoc/>
    HTML,

    ///<inheritdoc/>
    JAVASCRIPT,

    ///<inheritdoc/>
    JSON,

    ///<inheritdoc/>
    XML,
}
#endregion
