/*
 * Gives a borderless window style a working close button and a draggable title bar, acting on the
 * window that owns the template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using galneTra.UI.Desktop.Extensions;

namespace galneTra.UI.Desktop.Styles;

public partial class MyForm
{
    private void CloseButtonClick(object sender, RoutedEventArgs a)
    {
        sender.ForWindowFromTemplate(w => w.Close());
    }

    private void TitleBarMouseMove(object sender, MouseEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            sender.ForWindowFromTemplate(w =>
            {
                //https://stackoverflow.com/questions/3967520/wpf-better-way-to-drag-windows-chrome-less-when-maximized-more-like-the-window
                if (w.WindowState != WindowState.Maximized) return;

                w.BeginInit();
                var mouse = e.MouseDevice.GetPosition(w);
                // The widths before and after restoring scale the cursor's offset. For example,
                // 1920 maximized, 880 restored and the cursor at 1000 give Left = 960 × (1 −
                // 800/1840) ≈ 543.
                var widthWn = Math.Max(w.ActualWidth - 80d, 40);
                w.WindowState = WindowState.Normal;
                var widthNo = Math.Max(w.ActualWidth - 80d, 40);
                w.Left = (mouse.X - 40) * (1 - widthNo / widthWn);
                w.Top = -7;
                w.EndInit();
                w.DragMove();
            });
        }
    }

    private void TitleBarMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove works only while the left button is down, so the handler returns otherwise.
        if (e.LeftButton != MouseButtonState.Pressed) return;
        sender.ForWindowFromTemplate(w => { w.DragMove(); });
    }
}
