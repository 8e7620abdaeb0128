/*
 * Extends the MaterialDesign dialog-closed arguments with a read-only cancelled flag that is fixed
 * at construction.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;

namespace galneTra.UI.Desktop.Shared.ViewModels.Enums;

public class FormClosedEventArgs : DialogClosedEventArgs
{
    public bool IsCancelled { get; }

    public FormClosedEventArgs(DialogSession session, RoutedEvent routedEvent, bool isCancelled) : base(session,
        routedEvent)
    {
        IsCancelled = isCancelled;
    }
}
