/*
 * Shows generated document pages as a scrolling list of images and lets staff save or print them.
 * Each public constructor chains to the private one, which binds the control to itself and fills
 * the printer list. It then passes a page source to App.Run: a DataExporter, an IPdfBuilder or an
 * async stream of byte arrays. Each page is added to Images, and the state overlay is updated when
 * loading ends. Download picks an export path from whichever source field is set and falls back to
 * saving the loaded images as PNG files. Printing always reads Images, so it works with every
 * source.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Settings;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.WPF.Export;
using galneTra.Platform.WPF.Export.Excel;
using galneTra.Platform.WPF.Export.Pdf.Shared;
using galneTra.Platform.WPF.Extensions;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using Humanizer;
using MaterialForms.Tasks;
using MaterialDesignThemes.Wpf;
using Microsoft.Win32;
using ReactiveUI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using galneTra.Platform.Standard.Helpers;
using BitmapFrame = System.Windows.Media.Imaging.BitmapFrame;
using BitmapImage = System.Windows.Media.Imaging.BitmapImage;
using ListBox = System.Windows.Controls.ListBox;
using PdfBuilder = galneTra.Platform.WPF.Export.Pdf.Shared.PdfBuilder;

namespace galneTra.UI.Desktop.Views.Documents;

[ObservableObject]
public partial class PdfViewer : IViewFor
{
    #region Properties

    [ObservableProperty] private string? _title;
    [ObservableProperty] private string? _subTitle;
    /// <summary>
    /// Every constructor appends to this collection, and the list box shows it. Printing and the
    /// PNG export read it by position, so its order is the page order.
    /// </summary>
    [ObservableProperty] private ObservableCollection<BitmapImage> _images = [];
    [ObservableProperty] private List<string>? _printers;
    [ObservableProperty] private string? _selectedPrinter;
    /// <summary>
    /// Bound to the popup text boxes. FromPage and Copies are copied into the printer settings when
    /// the print button is clicked.
    /// </summary>
    [ObservableProperty] private int _fromPage = 1;
    [ObservableProperty] private int? _toPage;
    [ObservableProperty] private int _copies = 1;
    [ObservableProperty] private string? _printingStatus;

    /// <summary>
    /// Only one of the two exporters can be set, by its own constructor. Neither is set when pages
    /// come from the byte stream, and then Download falls back to the image export.
    /// </summary>
    private readonly IPdfBuilder? _pdfBuilder;
    private readonly DataExporter? _exporter;

    #endregion

    #region Constructor

    /// <summary>
    /// Shared setup. Every public constructor runs this first, so the printer list and bindings
    /// exist before any page arrives.
    /// </summary>
    private PdfViewer(string title = null, string subTitle = null)
    {
        InitializeComponent();

        Tracky.TrackPageView(this);

        // The control is its own binding source, so Title, SubTitle, Images and the print fields
        // bind to the generated properties above.
        DataContext = this;

        Title = title ?? Lang.PDF_Viewer;

        if (subTitle != null) SubTitle = subTitle;

        // The printer queues are gathered through the dispatcher at DataBind priority, so the list
        // is filled after construction returns rather than during it.
        Dispatcher.InvokeAsync((() =>
        {
            //Populate printers list
            using var printServer = new PrintServer();
            using var printQueues = printServer.GetPrintQueues(new[]
                                         {
                                             EnumeratedPrintQueueTypes.Local,
                                             EnumeratedPrintQueueTypes.Connections
                                         });
            _printers = printQueues
                                         .Select((x =>
                                         {
                                             using (x) return x.FullName;
                                         })).ToList();;

            // The default queue is put first. Distinct then keeps the first copy of each name, so
            // the default printer appears once, at the top, and becomes the preselected entry.
            using var defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
            _printers.Insert(0, defaultQueue.FullName);

            _printers = _printers.Distinct().ToList();

            _selectedPrinter = _printers.FirstOrDefault();

            _printers_box.ItemsSource = _printers;

            _printers_box.SelectedItem = _selectedPrinter;
        }), DispatcherPriority.DataBind);
    }

    public PdfViewer(DataExporter exporter, string title = null, string subTitle = null) : this(title, subTitle)
    {
        _exporter = exporter;
        // App.Run gets a page producer, a callback for each page and a callback for completion.
        // The overlay switches to Success as soon as the first page arrives.
        App.Run((() => _exporter.Preview(App.Settings)), (image =>
        {
            _images.Add(image.ToBitmapImage());
            _state.UxState = UxState.Success;
        }), (() =>
        {
            // On completion, an empty collection shows the NoRecords state instead of a blank
            // list.
            _state.UxState = Images.IsEmpty() ? UxState.NoRecords : UxState.Success;
        }));
    }

    public PdfViewer(IPdfBuilder pdfBuilder, string title = null, string subTitle = null) : this(title, subTitle)
    {
        _pdfBuilder = pdfBuilder;
        App.Run((() => _pdfBuilder.GetImages()), (image =>
        {
            _images.Add(image.ToBitmapImage());
            _state.UxState = UxState.Success;
        }), () =>
        {
            _state.UxState = Images.IsEmpty() ? UxState.NoRecords : UxState.Success;
        });
    }

    public PdfViewer(Func<IAsyncEnumerable<byte[]>> pdfStreamFunc, string title = null, string subTitle = null) : this(
        title, subTitle)
    {
        // Raw byte arrays are turned into bitmaps one by one. Success is set only at completion,
        // not for each page as in the other constructors.
        App.Run(pdfStreamFunc, (pdfStream => _images.Add(pdfStream.ToBitmapImage())),
            (() => { _state.UxState = Images.IsEmpty() ? UxState.NoRecords : UxState.Success; }));
    }

    #endregion

    #region Methods

    private void On_Show_PopupBox_Click(object sender, RoutedEventArgs e)
    {
        _popup_box.IsPopupOpen = true;
    }

    private async void Download_OnClick(object sender, RoutedEventArgs e)
    {
        Tracky.TrackClick(this);

        // With no pages and no exporter, the method returns before any progress dialog opens.
        if (_images.IsEmpty() && _exporter is null && _pdfBuilder is null)
            return;
        App.ShowProgress((async controller =>
        {
            try
            {
                #region Export

                // The order of the checks decides the strategy. The exporter comes first, then the
                // PDF builder, and loaded images are used only when neither is set.
                if (_exporter != null)
                    await ExportFromDataExporter(controller);
                else if (_pdfBuilder != null)
                    await ExportFromIPdfBuilder(controller);
                else if (!_images.IsEmpty())
                    await ExportFromImages(controller);
                else throw new Exception(Lang.Error_exporting_data);

                #endregion
            }
            catch (Error error)
            {
                await App.ShowError(error);
            }
            catch (Exception exception)
            {
                await App.ShowError(Lang.Error_exporting_data, exception.Message);
            }
            finally
            {
                // Runs on success and on failure alike. It fills the progress bar and passes this
                // view to App.CloseForm, so the viewer is closed after every export attempt.
                controller.Progress = controller.Maximum;
                App.CloseForm(this);
            }
        }), null, Lang.Exporting_to_PDF_file___);
    }

    private async void Printer_OnClick(object sender, RoutedEventArgs a)
    {
        Tracky.TrackClick(this);

        try
        {
            //No images, nothing to print
            if (_images.IsEmpty())
                return;

            var printDoc = new PrintDocument
                           {
                               DocumentName = _subTitle ?? Lang.AppName
                           };

            printDoc.PrinterSettings.PrintFileName = printDoc.DocumentName;
            // The printer comes from the combo box's current selection, not from the
            // SelectedPrinter property. An empty name is used when nothing is selected.
            printDoc.PrinterSettings.PrinterName = _printers_box.SelectedItem?.ToString() ?? string.Empty;
            printDoc.PrinterSettings.FromPage = _fromPage;
            printDoc.PrinterSettings.Copies = (short)_copies;
            printDoc.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            printDoc.DefaultPageSettings.Landscape = false;

            // First throws when the printer offers no A4 size. The outer catch then shows that
            // error, and nothing is printed.
            var paperSize = printDoc.PrinterSettings.PaperSizes.Cast<PaperSize>()
                                    .First(e => e.Kind == PaperKind.A4);

            printDoc.DefaultPageSettings.Landscape = false;
            printDoc.DefaultPageSettings.PaperSize = paperSize;

            // Captured by the page handler and advanced once for each PrintPage call. Page n
            // therefore prints _images[n - 1], starting at FromPage.
            var currentPage = _fromPage;

            printDoc.PrintPage += ((_, args) =>
            {
                try
                {
                    var image = _images[currentPage - 1];

                    #region Using BitmapImage

                    //encode BitmapImage to stream
                    using var printStream = new MemoryStream();
                    // The WPF bitmap is re-encoded as PNG into memory because the print graphics
                    // take a System.Drawing image, not a BitmapImage.
                    var bmpPrintEncoder = new PngBitmapEncoder();

                    bmpPrintEncoder.Frames.Add(BitmapFrame.Create(image));
                    bmpPrintEncoder.Save(printStream);
                    printStream.Position = 0;

                    #endregion

                    using var scanned = Image.FromStream(printStream);

                    args.Draw(scanned);
                }
                catch (Exception e)
                {
                    // A failing page is only logged. The code still updates HasMorePages below, so
                    // the remaining pages print.
                    e.Log();
                }

                // Example with 3 images and no ToPage: calls 1 and 2 see currentPage 1 and 2, which
                // are less than 3, so printing continues. Call 3 sets false and ends the job.
                args.HasMorePages = currentPage < Math.Min(_toPage ?? _images.Count, _images.Count);

                currentPage++;
            });

            printDoc.Print();
        }
        catch (Exception e)
        {
            await App.ShowError(e);
        }
    }

    #endregion

    #region Export Strategies

    private async Task ExportFromDataExporter(ProgressController progressController)
    {
        // Starts at 0 and takes each progress report's Value. It becomes null only if the last
        // report carried a null Value, and that is treated as having no records.
        int? totalExported = 0;

        // Control printing progress by DataExporter
        await _exporter.OnProgress(async context =>
        {
            if (context.Error is { } error)
            {
                await App.ShowError(error);
                return;
            }

            // Progress reports may come off the UI thread, so the controller is updated through
            // the dispatcher.
            await Dispatcher.InvokeAsync((() =>
            {
                totalExported                 = context.Value;
                progressController.Message    = context.SubTitle;
                progressController.Progress   = context.Value;
            }));
        }).ExportToPdf(App.Settings);

        if (totalExported is null)
        {
            await App.ShowError(Lang.No_records_to_export_);
            return;
        }

        // Humanizer's ToWords spells out the count, so 12 becomes "twelve" in the success message.
        App.ShowSuccess(string.Format(Lang.Exported__0__records_to_pdf, totalExported.GetValueOrDefault().ToWords()).Sentencize());
    }

    private async Task ExportFromIPdfBuilder(ProgressController progressController)
    {
        //Save to pdf only, no printing
        if (_pdfBuilder?.Export() == true)
        {
            progressController.Message  = Lang.PDF_file_exported_successfully_;
            // Stops one short of Maximum. The finally block in Download_OnClick sets the full
            // value.
            progressController.Progress = progressController.Maximum - 1;
            App.ShowToast(Lang.PDF_file_exported_successfully_, false);
        }
        else
        {
            progressController.Message  = Lang.Error_exporting_data;
            progressController.Progress = progressController.Maximum - 1;
            await App.ShowError(Lang.Error_exporting_data);
        }
    }

    private async Task ExportFromImages(ProgressController progressController)
    {
        var absPath = string.Empty;
        // In development, files go to a cards folder under Downloads with no dialog. Otherwise the
        // user picks a folder.
        if (SettingBase.IsDev)
        {
            var dirInfo   = KnownFolders.Downloads;
            absPath = $"{dirInfo.AbsolutePath}/cards";
        }
        else
        {
            OpenFolderDialog folderPicker = new OpenFolderDialog
                                            {
                                                Title = Lang.Please_choose_a_folder_to_save_the_images
                                            };

            if (folderPicker.ShowDialog() == true)
                absPath = folderPicker.FolderName;
        }

        // An empty path means the folder dialog was cancelled, so nothing is written.
        if (string.IsNullOrEmpty(absPath))
            //User did cancel
            return;

        //Create file name
        var saveTo       = Path.Combine(absPath, DateTime.Now.ToString("dd-MMM-yy HH-mm-ss"));
        // Each export gets its own subfolder named by date and time, with hyphens instead of
        // colons because colons are not allowed in Windows paths.
        var _            = Directory.CreateDirectory(saveTo);
        var imageCount = 1;

        foreach (var image in _images)
        {
            using var fileStream = new FileStream(Path.Combine(saveTo, $"{imageCount}.png"), FileMode.Create,
                FileAccess.Write);
            //create an encoder
            var encoder = new PngBitmapEncoder();

            //create frame from BitmapImage
            encoder.Frames.Add(BitmapFrame.Create(image));

            //save file to disk
            encoder.Save(fileStream);
            await fileStream.FlushAsync();
            // Integer division. With 4 images, each file adds 25.
            progressController.Progress += 100 / _images.Count;
            imageCount++;
        }

        App.ShowToast(Lang.PDF_file_exported_successfully_, false);
    }

    #endregion

    /// <summary>
    /// The ViewModel property that ReactiveUI's IViewFor requires.
    /// </summary>
    public object ViewModel { get; set; }
}
