#region Header
// galneTraAppDesktop LoginViewMode.cs
// 
// 
// 
#endregion
#region Code
namespace galneTra.UI.Desktop.Auth;

/// <summary>Determines what view to show in <see cref="Auth.Controls.LoginComboView"/>.</summary>
public enum LoginViewMode {
    /// <summary>Default login mode</summary>
    LoginMode,

    ///<summary>Cloud mode</summary>
    CloudMode,

    /// <summary>Account onboarding mode</summary>
    CreateAccountMode,
}
#endregion
