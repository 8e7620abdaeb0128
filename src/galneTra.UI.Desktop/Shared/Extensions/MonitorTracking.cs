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
        // An unknown or disconnected saved monitor falls back to the primary screen.
        return Forms.Screen.AllScreens.FirstOrDefault(s => s.DeviceName.Equals(LastMonitor, StringComparison.OrdinalIgnoreCase)) ?? Forms.Screen.PrimaryScreen;
    }

    private static void RestoreOnMonitor(Window window)
    {
        if(window == null) return;
        if(window.WindowState is WindowState.Minimized or WindowState.Maximized) return;
        try
        {
            var wa = GetScreen().WorkingArea;
            var dpi = GetDpiScale(window);

            // Screen.WorkingArea is in device pixels while Window.Left and Top are
            // device-independent units; at scale 1.5 a 1920-pixel-wide area becomes 1280 units.
            double mx = wa.Left / dpi, my = wa.Top / dpi, mw = wa.Width / dpi, mh = wa.Height / dpi;
            double w = window.ActualWidth > 0 ? window.ActualWidth : window.Width;
            double h = window.ActualHeight > 0 ? window.ActualHeight : window.Height;

            double nl = mx + ((mw - w) / 2);
            double nt = my + ((mh - h) / 2);
            // The clamp keeps the top-left corner inside the work area; for a window wider than
            // the area, Max wins and the left edges align.
            nl = Math.Max(mx, Math.Min(nl, mx + mw - w));
            nt = Math.Max(my, Math.Min(nt, my + mh - h));

            window.Left = nl;
            window.Top = nt;
        }
        catch
        {
            // Never let layout code crash.
        }
    }

    private static double GetDpiScale(Window window)
    {
        try
        {
            var ps = PresentationSource.FromVisual(window);
            if(ps?.CompositionTarget != null)
            {
                var m = ps.CompositionTarget.TransformToDevice;
                return m.M11;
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
            Forms.Screen monitor = helper.Handle == IntPtr.Zero ? Forms.Screen.PrimaryScreen : Forms.Screen.FromHandle(helper.Handle);

            var name = monitor?.DeviceName;
            // LocationChanged fires on every move, so the registry is written only when the
            // monitor actually changes.
            if(!string.Equals(LastMonitor, name, StringComparison.OrdinalIgnoreCase))
                LastMonitor = name;
        }
        catch
        {
        }
    }
}
