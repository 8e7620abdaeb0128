/*
 * Extension helpers for WPF views: localized day names, enum description lists, a fixed chart
 * palette, window lookup through the visual tree, and a one-shot trigger that fires when an
 * element scrolls into view. WhenVisible combines FindParent, which finds the enclosing
 * ScrollViewer, with IsInViewport, which tests for overlap. OpenImageFileDialogStream builds on
 * OpenImageFileDialog and copies the picked file into memory. DownloadReport closes the form and
 * runs a report export inside the app's progress dialog.
 */
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using MaterialForms.Tasks;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Image = System.Windows.Controls.Image;
using System.Windows.Forms;
using Microsoft.Extensions.Caching.Memory;
using System.Windows.Threading;

namespace galneTra.UI.Desktop.Shared.Extensions;

public static class Wpf
{
    /// <summary>
    /// Each defined day maps to its localized resource name; a value outside the seven members
    /// falls back to Monday's name.
    /// </summary>
    public static string Friendly(this DayOfWeek day) => day switch
    {
        DayOfWeek.Sunday => R.Sunday,
        DayOfWeek.Monday => R.Monday,
        DayOfWeek.Tuesday => R.Tuesday,
        DayOfWeek.Wednesday => R.Wednesday,
        DayOfWeek.Thursday => R.Thursday,
        DayOfWeek.Friday => R.Friday,
        DayOfWeek.Saturday => R.Saturday,
        _ => R.Monday
    };

    /// <summary>
    /// Lists every member of value's enum type, not just value itself, keyed by its Description()
    /// text, in the order Enum.GetValues returns them.
    /// </summary>
    public static IEnumerable<KeyValuePair<string, Enum>> GetAllValuesAndDescriptions(this Enum value) =>
        Enum.GetValues(value.GetType()).Cast<Enum>().Select(e => new KeyValuePair<string, Enum>(e.Description(), e));
    /// <summary>
    /// Same listing, but the enum is given as a type argument, so no instance is needed.
    /// </summary>
    internal static IEnumerable<KeyValuePair<string, Enum>> GetAllValuesAndDescriptions<TEnum>() where TEnum : Enum, IConvertible, IComparable, IFormattable =>
        Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(e => new KeyValuePair<string, Enum>(e.Description(), e));

    public static readonly SkiaSharp.SKColor[] Colors =
    {
        SkiaSharp.SKColors.CornflowerBlue,
        SkiaSharp.SKColors.Chocolate,
        SkiaSharp.SKColors.Crimson,
        SkiaSharp.SKColors.DarkCyan,
        SkiaSharp.SKColors.DarkGoldenrod,
        SkiaSharp.SKColors.DarkGreen,
        SkiaSharp.SKColors.DarkKhaki,
        SkiaSharp.SKColors.DarkMagenta,
        SkiaSharp.SKColors.DarkOliveGreen,
        SkiaSharp.SKColors.DarkOrange
    };

    /// <summary>
    /// Starts at the parent, so the object itself is never matched even if it is a Window. When the
    /// object is not a DependencyObject or has no Window ancestor, action is never called.
    /// </summary>
    public static void ForWindowFromChild(this object childDependencyObject, Action<Window> action)
    {
        DependencyObject? depObject = childDependencyObject as DependencyObject;
        while (depObject != null)
        {
            depObject = VisualTreeHelper.GetParent(depObject);
            if (depObject is Window controlWindow)
            {
                action(controlWindow);
                return;
            }
        }
    }
    public static void ForWindowFromTemplate(this object templateFrameworkElement, Action<Window> action)
    {
        // Only the TemplatedParent is checked, so this works for an element inside a Window's own
        // template. The argument must be a FrameworkElement, or the cast throws.
        Window? windowContainingTheControl =
            ((FrameworkElement)templateFrameworkElement).TemplatedParent as Window;
        if (windowContainingTheControl != null)
        {
            action(windowContainingTheControl);
        }
    }

    public static IntPtr GetWindowHandle(this Window window)
    {
        var interopHelper = new WindowInteropHelper(window);
        // This is IntPtr.Zero until the window's native handle has been created, for example
        // before it is shown.
        return interopHelper.Handle;
    }

    /// <summary>
    /// Runs action at most once, the first time element is visible and, if it sits in a
    /// ScrollViewer, overlaps that viewer's viewport. Each Loaded event hooks the nearest
    /// ScrollViewer's scroll and size events; Unloaded unhooks them but keeps Loaded, so a reloaded
    /// element is checked again. Without a ScrollViewer the check runs only at Loaded.
    /// </summary>
    public static void WhenVisible(this FrameworkElement element, Action action)
    {
        // Track whether the action has already been triggered
        bool isTriggered = false;

        // Function to check visibility and trigger the action
        void CheckVisibilityAndTrigger()
        {
            // The guard matters because a check already queued on the dispatcher can still arrive
            // after the handlers have been removed.
            if (isTriggered || !element.IsVisible)
            {
                return;
            }

            // Try to find a ScrollViewer parent
            ScrollViewer? scrollViewer = FindParent<ScrollViewer>(element);

            if (scrollViewer != null && !IsInViewport(element, scrollViewer))
            {
                return; // Not visible within the scroll area
            }

            // The flag is set and every handler is removed before invoking, so scrolling or layout
            // caused by the action cannot run it a second time.
            isTriggered = true;
            Detach();
            element.Loaded -= OnElementLoaded;
            element.Unloaded -= OnElementUnloaded;
            action.Invoke();
        }

        // Holds the ScrollViewer currently hooked so Detach unhooks exactly that one; null means
        // nothing is subscribed.
        ScrollViewer? subscribedViewer = null;
        void OnScrollChanged(object sender, ScrollChangedEventArgs e) => CheckVisibilityAndTrigger();
        void OnSizeChanged(object sender, SizeChangedEventArgs e) => CheckVisibilityAndTrigger();
        void OnElementUnloaded(object sender, RoutedEventArgs e) => Detach();
        void Detach()
        {
            if (subscribedViewer is null)
            {
                return;
            }
            subscribedViewer.ScrollChanged -= OnScrollChanged;
            subscribedViewer.SizeChanged -= OnSizeChanged;
            subscribedViewer = null;
        }

        // Handler for when the element is loaded
        void OnElementLoaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps repeated Loaded events from stacking duplicate handlers on the
            // same or an earlier ScrollViewer.
            Detach();
            ScrollViewer? scrollViewer = FindParent<ScrollViewer>(element);
            if (scrollViewer is null)
            {
                CheckVisibilityAndTrigger();
                return;
            }

            // If a ScrollViewer parent exists, subscribe to its scroll and size change events
            scrollViewer.ScrollChanged += OnScrollChanged;
            scrollViewer.SizeChanged += OnSizeChanged;
            subscribedViewer = scrollViewer;

            // Dispatcher to ensure the layout is ready before checking visibility
            element.Dispatcher.InvokeAsync(CheckVisibilityAndTrigger, DispatcherPriority.Loaded);
        }

        element.Loaded += OnElementLoaded;
        element.Unloaded += OnElementUnloaded;
    }

    /// <summary>
    /// Maps the element's own rectangle into the ScrollViewer's coordinates and tests it against
    /// the viewport rectangle at the origin; any partial overlap counts. For example, an element at
    /// y 500 with height 40 misses a 400-high viewport, but after scrolling 150 it lies at 350 to
    /// 390 and intersects.
    /// </summary>
    private static bool IsInViewport(FrameworkElement element, ScrollViewer scrollViewer)
    {
        // A zero ActualHeight means the viewer has not been laid out yet, so the result is false
        // rather than an overlap test on empty sizes.
        if (!element.IsVisible || scrollViewer.ActualHeight == 0.0)
        {
            return false;
        }

        var elementTransform = element.TransformToAncestor(scrollViewer);
        var elementBounds = elementTransform.TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
        var viewport = new Rect(0, 0, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);

        return viewport.IntersectsWith(elementBounds);
    }

    /// <summary>
    /// Returns the nearest visual ancestor of type T, excluding child itself, or null at the top of
    /// the tree.
    /// </summary>
    private static T? FindParent<T>(DependencyObject child) where T : DependencyObject
    {
        var parent = VisualTreeHelper.GetParent(child);
        while (parent != null)
        {
            if (parent is T typedParent)
            {
                return typedParent;
            }
            parent = VisualTreeHelper.GetParent(parent);
        }
        return null;
    }

    /// <summary>
    /// The element counts as visible when its top-left or bottom-right corner lies inside the
    /// container. With a container spanning 0 to 100 and an element from -10 to 110, neither corner
    /// is inside, so the result is false. The container must be a visual ancestor, or
    /// TransformToAncestor throws.
    /// </summary>
    public static bool IsUserVisible(this FrameworkElement element, FrameworkElement container)
    {
        if (!element.IsVisible || container == null)
            return false;

        Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(new Point(), new Size(element.ActualWidth, element.ActualHeight)));
        Rect rect = new Rect(new Point(), new Size(container.ActualWidth, container.ActualHeight));
        //Check if the elements Bounds are within the container's Bounds
        return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
    }


    /// <summary>
    /// Re-encodes the bitmap as PNG whatever its source format; any exception while creating the
    /// frame or encoding yields null.
    /// </summary>
    public static byte[]? FromImageSource(this BitmapImage imageControl)
    {
        try
        {
            MemoryStream memStream = new MemoryStream();
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(imageControl));
            encoder.Save(memStream);
            return memStream.ToArray();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Uses the WinForms dialog. The filter lists all supported image types first, then one entry
    /// per format, then all files, so a non-image file can still be picked. Cancelling returns
    /// null.
    /// </summary>
    public static FileInfo? OpenImageFileDialog()
    {
        using OpenFileDialog dialog = new OpenFileDialog();
        dialog.Filter = "Image files (*.png, *.jpg, *.jpeg, *.jpe, *.jfif, *.gif, *.bmp, *.tif, *.tiff)|*.png;*.jpg;*.jpeg;*.jpe;*.jfif;*.gif;*.bmp;*.tif;*.tiff|PNG (*.png)|*.png|JPEG (*.jpg, *.jpeg, *.jpe, *.jfif)|*.jpg;*.jpeg;*.jpe;*.jfif|GIF (*.gif)|*.gif|BMP (*.bmp)|*.bmp|TIFF (*.tif, *.tiff)|*.tif;*.tiff|All files (*.*)|*.*";

        var result = dialog.ShowDialog();
        return result == DialogResult.OK ? new FileInfo(dialog.FileName) : null;
    }
    /// <summary>
    /// Returns (null, null) on cancel or when the picked file no longer exists. The caller owns the
    /// returned MemoryStream.
    /// </summary>
    public static (Stream? Stream, string? FileName) OpenImageFileDialogStream()
    {
        var fileInfo = OpenImageFileDialog();
        if (fileInfo is null || !fileInfo.Exists)
        {
            return (null, null);
        }

        // FileShare.ReadWrite lets the read succeed while another process has the file open for
        // writing. The whole file is copied, so the handle is closed before returning.
        using var remoteFileStream = System.IO.File.Open(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        MemoryStream memoryStream = new MemoryStream();

        remoteFileStream.CopyTo(memoryStream);
        memoryStream.Position = 0; // Reset the position to the beginning of the stream

        return (memoryStream, fileInfo.Name);
    }

    /// <summary>
    /// Returns at once; PlaySync blocks only the pool thread. The stream is disposed when playback
    /// ends, so the caller must not reuse it, and exceptions inside the task never reach the
    /// caller.
    /// </summary>
    public static void PlaySoundAsync(Stream stream)
    {
        Task.Run(() =>
        {
            using (stream)
            {
                using var player = new System.Media.SoundPlayer(stream);
                player.PlaySync();
            }
        });
    }

    /// <summary>
    /// Does nothing when there are no filter actions. Otherwise it closes the form, picks a target
    /// path, asks the reporting client for a PDF whose Search is selectedModel, and writes the
    /// result to that path while the progress dialog is shown.
    /// </summary>
    public static void DownloadReport(this FrameworkElement form, string subTitle, string reportNumber, string selectedModel, Action<QueryFilter>[] queryFilterActions)
    {
        if (queryFilterActions.IsEmpty()) return;
        App.CloseForm(form);
        App.ShowProgress(async controller =>
        {
            try
            {
                string fileName;
                if (SettingBase.IsDev)
                {
                    // In dev settings, no dialog is shown and the file goes straight to Downloads,
                    // named after the subtitle plus a day-month-year hour-minute-second stamp that
                    // uses hyphens instead of colons.
                    fileName = Path.Combine(KnownFolders.Downloads.AbsolutePath, $"{subTitle} {DateTime.Now:dd-MMM-yy HH-mm-ss}.pdf");
                }
                else
                {
                    var dialog = new Microsoft.Win32.SaveFileDialog
                    {
                        Title = R.PDF_Viewer,
                        FileName = subTitle,
                        DefaultExt = ".pdf",
                        Filter = "PDF Files (*.pdf)|*.pdf"
                    };
                    // Cancelling returns from inside try, so finally still completes the progress
                    // and closes the form.
                    if (dialog.ShowDialog() != true) return;
                    fileName = dialog.FileName;
                }

                // The caller's filter actions are passed together with two more that force PDF
                // format and set Search. Both streams are disposed by await using at the end of
                // try.
                await using Stream stream = await App.Get<galneTra.App.Sdk.Finances.ReportingClient>().Generate(
                    reportNumber,
                queryFilterActions,
                [e =>
                {
                    e.Format = FileFormat.Pdf;
                }, e =>
                {
                    e.Search = selectedModel;
                }]);
                await using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                await stream.CopyToAsync(fileStream);
                await fileStream.FlushAsync();

                controller.Message = R.File_saved_successfully_;
                // On success the progress stops one short of Maximum; finally always sets it to
                // Maximum, also after an error or a cancel.
                controller.Progress = controller.Maximum - 1;
                App.ShowToast(R.File_saved_successfully_);
            }
            catch (Exception ex)
            {
                // Errors are shown through App.ShowError and not rethrown, so the caller never
                // sees them.
                await App.ShowError(ex);
            }
            finally
            {
                controller.Progress = controller.Maximum;
                App.CloseForm(form);
            }
        }, null, R.Exporting_to_PDF_file___);
    }
}
