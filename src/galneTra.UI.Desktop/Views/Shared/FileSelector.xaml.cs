/*
 * Declares the open and save selector modes and a contract for a settable icon.
 */
using MaterialDesignThemes.Wpf;

namespace galneTra.UI.Desktop.Views.Shared;

public enum FileSelectorMode
{
    Open,
    Save
}

interface IHaveIcon
{
    PackIconKind Icon { get; set; }
}
