/*
 * A file path box with a browse button: picks a file to open (or a place to save, by Mode) and raises Changed with
 * its path.
 */
using Microsoft.Win32;

namespace galneTra.UI.Desktop.Shared.Components.Controls;

public class FileSelector : UserControl
{
    private readonly TextBox _path = new() { IsReadOnly = true, MinWidth = 200 };

    public FileSelector()
    {
        var browse = new Button { Content = "…", Margin = new Thickness(4, 0, 0, 0) };
        browse.Click += (_, _) => Browse();
        DockPanel.SetDock(browse, Dock.Right);
        Content = new DockPanel { Children = { browse, _path } };
    }

    public event EventHandler<string> Changed;

    public FileSelectorMode Mode { get; set; } = FileSelectorMode.Open;

    /// <summary>The dialog's file filter, e.g. "Excel|*.xlsx".</summary>
    public string Filter { get; set; } = "Excel|*.xlsx;*.xls|*|*.*";

    public string FileName
    {
        get => _path.Text;
        set => _path.Text = value;
    }

    private void Browse()
    {
        FileDialog dialog = Mode == FileSelectorMode.Save ? new SaveFileDialog() : new OpenFileDialog();
        dialog.Filter = Filter;
        if (dialog.ShowDialog(Window.GetWindow(this)) != true)
            return;
        FileName = dialog.FileName;
        Changed?.Invoke(this, dialog.FileName);
    }
}
