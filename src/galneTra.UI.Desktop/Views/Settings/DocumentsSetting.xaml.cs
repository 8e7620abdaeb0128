/*
 * Settings page whose work is meant to run once, the first time it becomes visible; Refresh does
 * nothing.
 */
using galneTra.Platform.Standard.Models.Definition.Shared;
using System.Windows.Controls;

#nullable enable

namespace galneTra.UI.Desktop.Views.Settings;

public partial class DocumentsSetting : IRefresh
{
    private bool _isLoaded;

    public DocumentsSetting()
    {
        InitializeComponent();
        IsVisibleChanged += ((_, args) =>
        {
            // Skips when already loaded or when the page is being hidden.
            if (_isLoaded || (args.NewValue is bool value && value == false))
                return;

            _isLoaded = true;

            Dispatcher.InvokeAsync(() =>
            {
            });
        });
    }

    public void Refresh()
    {
    }
}
