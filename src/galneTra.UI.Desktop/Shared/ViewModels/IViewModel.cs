#region Header
// CommConfig project - IViewModel.cs
// 
// Represents an abstract ViewModel.
// 
#endregion
#region Code
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;

namespace galneTra.UI.Desktop.Shared.ViewModels;
/// <summary>Represents a ViewModel interface.</summary>
public interface IViewModel : IRefresh {
    #region Properties
    /// <summary>Gets the title of the view.</summary>
    string Title {
        // Read-only here, so implementations decide when the title, state and error change.
        get;
    }

    /// <summary>
    /// Gets the current ux state of the view.
    /// </summary>
    UxState UxState {
        get;
    }

    /// <summary>
    /// Gets the current ux exception error from service.
    /// </summary>
    string ErrorText {
        // Holds the error message from a service call, paired with UxState to show error views.
        get;
    }
    #endregion
}
#endregion
