/*
 * Contract for refreshable view models exposing a title, a UX state and an error text.
 */
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Definition.Shared;

namespace galneTra.UI.Desktop.ViewModels;

public interface IViewModel : IRefresh
{
    string Title { get; }
    UxState UxState { get; }
    string ErrorText { get; }
}
