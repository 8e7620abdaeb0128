/*
 * Registers the export services and supplies helpers that convert images between WPF BitmapImage
 * and System.Drawing Image, scale an image to a page's printable width, and choose where exports
 * are written. A save path comes either from a SaveFileDialog or, under a debugger or dev setting,
 * from a fixed Model file in the Downloads folder. An empty path means the dialog was cancelled,
 * and nothing is written. OpenFileStream returns Stream.Null in that case or on failure. The
 * PdfExporter Export overload checks for that value before exporting and disposes the stream
 * afterwards.
 */
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared.Enums;
using Microsoft.Extensions.DependencyInjection;
using QuestPDF.Fluent;
using QuestPDF.Infrastructure;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Image = System.Drawing.Image;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = System.Windows.Forms.SaveFileDialog;

namespace galneTra.Academics.WPF;

public static class Extensions
{
    /// <summary>
    /// Each exporter is transient, so every resolution yields a fresh instance.
    /// </summary>
    public static IServiceCollection AddPaperwork(this IServiceCollection services)
    {
        services.AddTransient<DataExporter>();
        services.AddTransient<PdfExporter>();
        services.AddTransient<XlsExporter>();

        return services;
    }
    
    public static BitmapImage ToBitmapImage(this byte[] array)
    {
        using var ms = new MemoryStream(array);
        var image = new BitmapImage();
        image.BeginInit();
        // OnLoad makes EndInit decode the whole stream at once, which is why disposing ms when the
        // method returns is allowed. Without it, the image would later read a closed stream.
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = ms;
        image.EndInit();
        return image;
    }

    /// <summary>
    /// The caller keeps ownership of the stream. Because OnLoad reads it fully during EndInit, the
    /// caller may dispose it after this returns.
    /// </summary>
    public static BitmapImage ToBitmapImage(this MemoryStream memoryStream)
    {
        var image = new BitmapImage();
        image.BeginInit();
        image.CacheOption = BitmapCacheOption.OnLoad;
        image.StreamSource = memoryStream;
        image.EndInit();
        return image;
    }

    public static Image ToImage(this BitmapImage bitmapImage)
    {
        using var outStream = new MemoryStream();
        var encoder = new BmpBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
        encoder.Save(outStream);
        // A GDI+ Bitmap built from a stream needs that stream kept open. Copying it into a second
        // Bitmap detaches the result, so both outStream and streamBitmap can be disposed here.
        using var streamBitmap = new Bitmap(outStream);
        return new Bitmap(streamBitmap);
    }

    public static void Draw(this PrintPageEventArgs args, Image? image)
    {
        if (args.Graphics == null || image == null)
        {
            return;
        }
        
        args.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        args.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        args.Graphics.CompositingQuality = CompositingQuality.HighQuality;
        // The image is already resized to the page width before drawing, so this nearest-neighbour
        // setting does not soften it further.
        args.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
        args.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

        // The resized copy is disposed right after drawing, and the caller's original image is
        // left untouched.
        using (var resizedImage = image.ResizeImage(args.Graphics.VisibleClipBounds.Width))
        {
            args.Graphics.DrawImageUnscaledAndClipped(resizedImage, new Rectangle(Point.Empty, resizedImage.Size));
        }
    }

    public static Image ResizeImage(this Image img, float newWidth)
    {
        // Calculate the scaling factor and maintain aspect ratio
        var scalingFactor = (double)newWidth / img.Width;
        // Aspect ratio is kept and the height is truncated. For example, a 1200x800 image at width
        // 600 gives a factor of 0.5 and a height of 400.
        var newHeight = (int)(img.Height * scalingFactor);

        // Create a new bitmap with the new size (and 600 DPI for high-quality printing)
        var newImage = new Bitmap((int)newWidth, newHeight);
        // This changes only the DPI metadata, not the pixel count. The caller owns and must
        // dispose the returned bitmap.
        newImage.SetResolution(600, 600); // Set high DPI

        // Use high-quality graphics for resizing
        using var graphics = Graphics.FromImage(newImage);
        
        // SourceCopy overwrites destination pixels instead of blending with them, so transparent
        // areas stay transparent.
        graphics.CompositingMode = CompositingMode.SourceCopy;
        graphics.CompositingQuality = CompositingQuality.HighQuality;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic; // Best interpolation for scaling
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
        
        graphics.DrawImage(img, 0, 0, newWidth, newHeight);

        return newImage;
    }

    public static Stream OpenFileStream(this DataExporter exporter, FileFormat fileFormat)
    {
        try
        {
            // Under a debugger the dialog is skipped and the file goes to Model.<extension> in
            // Downloads.
            if (Debugger.IsAttached)
            {
                exporter.Name = $"{KnownFolders.Downloads.AbsolutePath}/Model.{fileFormat.GetExtension()}";
            }
            else
            {
                // Send runs the dialog synchronously on the exporter's synchronization context and
                // blocks until it closes. This guarantees Name is already set when it is checked
                // below.
                exporter.SynchronizationContext.Send(_ =>
                {
                    var dialog = new SaveFileDialog()
                    {
                        Title = R.Choose_a_name,
                        Filter = string.Format(R.SaveAs__0__files_____1______2__All_files__________, fileFormat.GetExtension(), fileFormat.GetExtension(), fileFormat.GetExtension()),
                        DefaultExt = fileFormat.GetExtension(),
                        FileName = $"{exporter.Name}.{fileFormat.GetExtension()}"
                    };
                    var result = dialog.ShowDialog();
                    
                    // A cancelled dialog leaves Name empty, so the check below returns
                    // Stream.Null.
                    exporter.Name = result == System.Windows.Forms.DialogResult.OK ? dialog.FileName : string.Empty;
                }, null);
            }

            if (string.IsNullOrEmpty(exporter.Name))
            {
                return Stream.Null;
            }
            
            // FileMode.Create truncates any existing file at that path.
            return File.Open(exporter.Name, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite);
        }
        catch(Exception exception)
        {
            // Failures are reported through OnError rather than thrown, and control falls through
            // to return Stream.Null.
            exporter.OnError(new(string.Format(R.Failed_to_open_file_for__0__export__1__2_, exporter.Name?.ToLower(), Environment.NewLine, exception.Message), exception));
        }
        
        return Stream.Null;
    }
    
    public static bool Export(this IPdfBuilder document)
    {
        var filePath = string.Empty;
        if (SettingBase.IsDev)
        {
            filePath = $"{KnownFolders.Downloads.AbsolutePath}/Model.pdf";
        }
        else
        {
            // The dialog runs on a dedicated STA thread. filePath is captured by the lambda, so
            // the chosen path is visible once Join returns.
            var dialogThread = new Thread(() =>
            {
                var dialog = new SaveFileDialog()
                {
                    Title = R.Choose_a_name,
                    Filter = @"pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
                    DefaultExt = "pdf",
                    FileName = FileHelper.CleanFileName(document.Name ?? "")
                };
                var result = dialog.ShowDialog();

                filePath = result == System.Windows.Forms.DialogResult.OK ? dialog.FileName : string.Empty;
            });
            dialogThread.SetApartmentState(ApartmentState.STA); // Required for dialogs
            dialogThread.Start();
            dialogThread.Join(); // Waits until the dialog is closed

        }
        
        if (string.IsNullOrEmpty(filePath))
        {
            return false;
        }
        
        // This is reached only with a non-empty path, from either the dialog or the dev location.
        document.GeneratePdf(filePath);
        
        return true;
    }
    
    /// <summary>
    /// Returns null when no file was chosen or opening failed, otherwise the result of the
    /// exporter's stream-based Export.
    /// </summary>
    public static async Task<int?> Export(this PdfExporter exporter, CancellationToken cancellation = default)
    {
        await using var fileStream = exporter.Model.OpenFileStream(exporter.Format);
        // A reference comparison is enough here, since OpenFileStream returns the shared
        // Stream.Null instance for every skip or failure.
        if (fileStream == Stream.Null)
        {
            return default;
        }
        return await exporter.Export(fileStream, cancellation);
    }
}
