/*
 * Remembers which monitor a WPF window was last on and centres the window on that monitor when
 * Handle is called. Handle first places the window, then subscribes to LocationChanged; each move
 * looks up the monitor holding the window's handle and stores its device name through
 * WindowsRegistry under "LastMonitor". GetScreen later matches that stored name against the
 * screens present now. Errors are swallowed at each step, so tracking never stops the window from
 * opening.
 */
using galneTra.Platform.Standard.Win32;
using System.Windows;
using Forms = System.Windows.Forms;

namespace galneTra.UI.Desktop.Shared.Extensions;

public static class MonitorTracking
{
    public static void Handle(Window window)
    {
        try
        {
            if(window == null) return;

            RestoreOnMonitor(window);
            window.LocationChanged += Window_LocationChanged;
        }
        catch
        {
        }
    }

    private static string LastMonitor
    {
        get => WindowsRegistry.Read("LastMonitor");
        set => WindowsRegistry.Write("LastMonitor", value);
    }

    private static Forms.Screen GetScreen()
    {
        // When nothing is stored, or the stored monitor is no longer attached, the primary screen
        // is used.
        return Forms.Screen.AllScreens.FirstOrDefault(s => s.DeviceName.Equals(LastMonitor, StringComparison.OrdinalIgnoreCase)) ?? Forms.Screen.PrimaryScreen;
    }

    private static void RestoreOnMonitor(Window window)
    {
        if(window == null) return;
        // Only windows in the Normal state are moved.
        if(window.WindowState is WindowState.Minimized or WindowState.Maximized) return;
        try
        {
            var workingArea = GetScreen().WorkingArea;
            var dpi = GetDpiScale(window);

            // WorkingArea is in device pixels, while Left and Top are in WPF units, so each edge
            // is divided by the scale; for example, 1920 px at scale 1.5 becomes 1280.
            double areaLeft = workingArea.Left / dpi, areaTop = workingArea.Top / dpi, areaWidth = workingArea.Width / dpi, areaHeight = workingArea.Height / dpi;
            // ActualWidth and ActualHeight are 0 before the first layout pass, so the requested
            // size is used then.
            double width = window.ActualWidth > 0 ? window.ActualWidth : window.Width;
            double height = window.ActualHeight > 0 ? window.ActualHeight : window.Height;

            double left = areaLeft + ((areaWidth - width) / 2);
            double top = areaTop + ((areaHeight - height) / 2);
            // The clamp keeps the top-left corner inside the area; if the window is wider than the
            // area, for example 1400 in 1280, the centred left would be areaLeft - 60 and Max puts
            // it at areaLeft.
            left = Math.Max(areaLeft, Math.Min(left, areaLeft + areaWidth - width));
            top = Math.Max(areaTop, Math.Min(top, areaTop + areaHeight - height));

            window.Left = left;
            window.Top = top;
        }
        catch
        {
            // Never let layout code crash.
        }
    }

    /// <summary>
    /// Returns the horizontal device scale, which RestoreOnMonitor applies to both axes, or 1.0
    /// when the window has no composition target yet or the lookup fails.
    /// </summary>
    private static double GetDpiScale(Window window)
    {
        try
        {
            var source = PresentationSource.FromVisual(window);
            if(source?.CompositionTarget != null)
            {
                var transform = source.CompositionTarget.TransformToDevice;
                return transform.M11;
            }
        }
        catch
        {
        }

        return 1.0;
    }

    private static void Window_LocationChanged(object? sender, EventArgs e)
    {
        if(sender is not Window window)
            return;

        try
        {
            var helper = new System.Windows.Interop.WindowInteropHelper(window);
            // A window without an HWND yet has a zero handle, so the primary screen is recorded
            // for it.
            Forms.Screen monitor = helper.Handle == IntPtr.Zero ? Forms.Screen.PrimaryScreen : Forms.Screen.FromHandle(helper.Handle);

            var name = monitor?.DeviceName;
            // The value is written only when the monitor changes, not on every move event.
            if(!string.Equals(LastMonitor, name, StringComparison.OrdinalIgnoreCase))
                LastMonitor = name;
        }
        catch
        {
        }
    }
}
