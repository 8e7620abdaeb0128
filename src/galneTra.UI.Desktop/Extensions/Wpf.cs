/*
 * Gathers WPF helpers: a fixed palette of ten SkiaSharp colors, localized day names, enum value
 * and description pairs, climbing to an owning Window, an on-screen check, PNG encoding, a Windows
 * Forms image picker and background sound playback. The methods share no state. Each works only on
 * the objects it is given, and the ones that touch WPF elements must run on the thread that owns
 * those elements.
 */
namespace galneTra.UI.Desktop.Extensions;

using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Standard.Extensions;

using SkiaSharp;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using MessageBox = System.Windows.MessageBox;

public static class Wpf
{
    /// <summary>
    /// Ten colors in fixed order, so only indexes 0 to 9 are valid; cycling through them needs a
    /// wrapped index, e.g. 12 % 10 = 2 gives Crimson.
    /// </summary>
    public static readonly SKColor[] Colors =
    [
        SKColors.CornflowerBlue,
        SKColors.Chocolate,
        SKColors.Crimson,
        SKColors.DarkCyan,
        SKColors.DarkGoldenrod,
        SKColors.DarkGreen,
        SKColors.DarkKhaki,
        SKColors.DarkMagenta,
        SKColors.DarkOliveGreen,
        SKColors.DarkOrange
    ];

    public static string Friendly(this DayOfWeek day)
    {
        // Any value outside the seven named days, such as (DayOfWeek)7, falls back to the Monday
        // text.
        return day switch
        {
            DayOfWeek.Monday => Lang.Monday,
            DayOfWeek.Tuesday => Lang.Tuesday,
            DayOfWeek.Wednesday => Lang.Wednesday,
            DayOfWeek.Thursday => Lang.Thursday,
            DayOfWeek.Friday => Lang.Friday,
            DayOfWeek.Saturday => Lang.Saturday,
            DayOfWeek.Sunday => Lang.Sunday,
            _ => Lang.Monday
        };
    }

    public static IEnumerable<KeyValuePair<string, Enum>> GetAllValuesAndDescriptions(this Enum value)
    {
        // Lists every member of the value's enum type, not just the value itself, each keyed by
        // its Description() text; the passed value only supplies the type.
        return Enum.GetValues(value.GetType()).Cast<Enum>().Select(e => new KeyValuePair<string, Enum>(e.Description(), e));
    }

    internal static IEnumerable<KeyValuePair<string, Enum>> GetAllValuesAndDescriptions<TEnum>()
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        // The constraints also admit non-enum structs such as int, so the enum check has to happen
        // at run time.
        if (!typeof(TEnum).IsEnum)
        {
            throw new ArgumentException("TEnum must be an Enumeration type");
        }

        return Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(e => new KeyValuePair<string, Enum>(e.Description(), e));
    }

    public static void ForWindowFromChild(this object childDependencyObject, Action<Window> action)
    {
        // An object that is not a DependencyObject becomes null here, so the loop is skipped and
        // action is never called.
        var theVObj = childDependencyObject as DependencyObject;
        while (theVObj != null)
        {
            // The walk starts at the parent, so a Window passed in directly is not matched;
            // reaching the root without finding a Window leaves action uncalled.
            theVObj = VisualTreeHelper.GetParent(theVObj);
            if (theVObj is Window window)
            {
                action(window);
                return;
            }
        }
    }

    public static void ForWindowFromTemplate(this object templateFrameworkElement, Action<Window> action)
    {
        // The direct cast throws InvalidCastException when the argument is not a FrameworkElement;
        // nothing happens when the templated parent is not a Window.
        if (((FrameworkElement)templateFrameworkElement).TemplatedParent is Window window)
        {
            action(window);
        }
    }

    public static nint GetWindowHandle(this Window window)
    {
        // The handle is zero until the window's native source has been created, for example before
        // the window is shown.
        var wih = new WindowInteropHelper(window);
        return wih.Handle;
    }

    public static bool IsUserVisible(this FrameworkElement element, FrameworkElement container)
    {
        if (!element.IsVisible || container == null)
        {
            return false;
        }

        // Maps the element's own rectangle into the container's coordinates; TransformToAncestor
        // throws if container is not an ancestor of element.
        var bounds = element.TransformToAncestor(container)
            .TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
        var rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
        // Counts as visible when either the top-left or the bottom-right corner lies inside the
        // container. Example: for a 100x100 container, element bounds from (90,90) to (120,120)
        // give true because the top-left is inside; an element larger than the container on both
        // sides, with both corners outside, gives false.
        return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
    }

    public static byte[] FromImageSource(this BitmapImage imageControl)
    {
        try
        {
            MemoryStream memoryStream = new();
            PngBitmapEncoder pngBitmapEncoder = new();
            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(imageControl));
            pngBitmapEncoder.Save(memoryStream);
            return memoryStream.ToArray();
        }
        catch (Exception)
        {
            // Any encoding failure yields null instead of an exception.
            return null;
        }
    }

    public static Uri OpenImageFileDialog()
    {
        using var openFileDialog = new OpenFileDialog();
        openFileDialog.Filter = "Image files (*.png, *.jpg, *.jpeg, *.jpe, *.jfif, *.gif, *.bmp, *.tif, *.tiff)|*.png;*.jpg;*.jpeg;*.jpe;*.jfif;*.gif;*.bmp;*.tif;*.tiff|PNG (*.png)|*.png|JPEG (*.jpg, *.jpeg, *.jpe, *.jfif)|*.jpg;*.jpeg;*.jpe;*.jfif|GIF (*.gif)|*.gif|BMP (*.bmp)|*.bmp|TIFF (*.tif, *.tiff)|*.tif;*.tiff|All files (*.*)|*.*";
        // Cancelling the dialog returns null; otherwise the chosen path becomes an absolute file
        // Uri.
        return openFileDialog.ShowDialog() == DialogResult.OK ? new Uri(openFileDialog.FileName) : null;
    }

    public static void PlaySoundAsync(Stream stream)
    {
        // Playback runs on a pool thread and the call returns at once; nothing observes the task,
        // so playback errors go unseen.
        _ = Task.Run(DoPlay);
        return;
        void DoPlay()
        {
            // The stream is owned from here on and is disposed after playback ends, so the caller
            // must not use or dispose it.
            using (stream)
            {
                using var simpleSound = new System.Media.SoundPlayer(stream);
                simpleSound.PlaySync();
            }
        }
    }
}
