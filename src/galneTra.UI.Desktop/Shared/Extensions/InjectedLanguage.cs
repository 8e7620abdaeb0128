#region Header
// CommConfig project - InjectedLanguage.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Shared.Extensions;

/// <summary>Represents the Language added to HTML String.</summary>
public enum InjectedLanguage {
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
