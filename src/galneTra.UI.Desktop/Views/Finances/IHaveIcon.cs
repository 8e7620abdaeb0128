/*
 * Lets a view expose a settable Material Design pack icon kind.
 */
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Views.Finances;

internal interface IHaveIcon
{
    PackIconKind Icon { get; set; }
}
