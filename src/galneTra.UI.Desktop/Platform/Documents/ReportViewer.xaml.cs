/*
 * Shows a report's pages as image previews, lets the user pick a report model, and downloads or
 * prints the report. The constructor stores the report number and query filters. It then queues
 * loading of the printer list on the dispatcher and asks ReportingClient for the report's
 * supported models, which fill the model combo box. Choosing a model runs LoadPreview, which
 * streams page bytes into Images. A version counter makes the view ignore results from older
 * previews. Download and print do nothing until Images holds pages, and printing draws the preview
 * images already in Images.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Printing;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF;
using galneTra.App.Sdk.Communication;
using galneTra.App.Sdk.Finances;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions;
using MaterialForms;
using ReactiveUI;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.UI.Desktop.Shared.Components.Controls;

namespace galneTra.UI.Desktop.Platform.Documents;

[ObservableObject]
public partial class ReportViewer : IViewFor
{
    /// <summary>
    /// Report number sent to every reporting call: Get for models, GeneratePages for the preview,
    /// and DownloadReport.
    /// </summary>
    private readonly string _reportNumber;

    /// <summary>
    /// Filter actions passed unchanged to both page generation and download.
    /// </summary>
    private readonly Action<QueryFilter>[] _queryFilterActions;

    [ObservableProperty] private List<string> _printers;

    [ObservableProperty] private string _selectedPrinter;

    [ObservableProperty] private string _subTitle;

    [ObservableProperty] private string _title;

    [ObservableProperty] private int? _toPage;

    [ObservableProperty]
    private string _selectedModel;
    /// <summary>
    /// A null title falls back to R.PDF_Viewer, and a null subTitle keeps the field's current
    /// value.
    /// </summary>
    public ReportViewer(string reportNumber, string title = null, string subTitle = null, params Action<QueryFilter>[] queryFilterActions)
    {
        _reportNumber = reportNumber;
        _queryFilterActions = queryFilterActions;

        InitializeComponent();

        WpfLogger.TrackPageView(this);

        DataContext = this;

        // These lines write the backing fields directly, so the generated properties raise no
        // change notification here.
        _title = title ?? R.PDF_Viewer;
        _subTitle = subTitle ?? _subTitle;

        // Neither call finishes its work here: InitPrinters only queues a dispatcher job, and
        // LoadModels hands its work to App.Run with a callback.
        InitPrinters();
        LoadModels();
    }

    public object ViewModel { get; set; }

    [ObservableProperty] private int _copies = 1;

    [ObservableProperty] private int _fromPage = 1;

    [ObservableProperty] private ObservableCollection<BitmapImage> _images = [];

    [ObservableProperty] private List<string> _supportedModels = [];

    /// <summary>
    /// Raised by each LoadPreview call; each call keeps its own value and drops page and completion
    /// callbacks once a newer call has raised it.
    /// </summary>
    private int _previewVersion;


    private void InitPrinters()
    {
        // Runs later at DataBind priority; any failure is only logged, and the printer fields keep
        // whatever they held.
        Dispatcher.InvokeAsync(() =>
        {
            try
            {
                //Load printers.
                using var printServer = new PrintServer();
                using var printQueues = printServer.GetPrintQueues([
                    EnumeratedPrintQueueTypes.Local,
                    EnumeratedPrintQueueTypes.Connections
                ]);
                // Each print queue is disposed right after its FullName is read.
                _printers = printQueues
                    .Select(x => { using (x) return x.FullName; }).ToList();

                using var defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
                // Printers returns _printers, so the default printer goes to the front; Distinct
                // keeps first occurrences, so a local list [A, B] with default B becomes [B, A, B]
                // and then [B, A].
                Printers.Insert(0, defaultQueue.FullName);
                _printers = Printers.Distinct().ToList();
                _selectedPrinter = _printers.FirstOrDefault();

                //load in view.
                _printers_box.ItemsSource = _printers;
                _printers_box.SelectedItem = _selectedPrinter;
            }
            catch (Exception e)
            {
                WpfLogger.Log(e);
                // ignored
            }
        }, DispatcherPriority.DataBind);
    }

    private void LoadModels()
    {
        App.Run(async () => await App.Get<ReportingClient>().Get(_reportNumber),
            (ReportDescriptor descriptor) =>
            {
                // A null model list from the descriptor becomes an empty list, so the Count switch
                // below always has a value.
                SupportedModels = descriptor.SupportedModels?.ToList() ?? [];
                var comboBoxModels = SupportedModels.ToList();

                // The request option is appended last, so comboBoxModels[0] is the first real
                // model whenever at least one exists.
                comboBoxModels.Add(R.Request_another_model);

                // ReSharper disable once MergeConditionalIntoSwitchStatement
                switch (SupportedModels.Count)
                {
                    // In this branch SelectedModel is left as it was; only the single-model branch
                    // assigns it.
                    case > 1:
                        // Multiple models, show combobox with models, and request another model option.
                        _models_box.Visibility = Visibility.Visible;

                        _models_box.ItemsSource = comboBoxModels;

                        _models_box.SelectedItem = comboBoxModels[0];
                        break;
                    case 1:
                        // One model, show combobox with the model, and request another model option.

                        _models_box.Visibility = Visibility.Visible;

                        _models_box.ItemsSource = comboBoxModels;

                        _models_box.SelectedItem = comboBoxModels[0];

                        SelectedModel = SupportedModels[0];
                        break;
                    default:
                        // No models, show only request another model option.
                        _models_box.Visibility = Visibility.Visible;

                        _models_box.ItemsSource = comboBoxModels;

                        // The only entry left is the request option, so the box is shown with
                        // nothing selected.
                        _models_box.SelectedItem = null;
                        SelectedModel = null;
                        break;
                }
            });
    }

    private void LoadPreview()
    {
        // The model is captured now, so later selection changes don't alter this request.
        var model = SelectedModel;
        // Example: load 1 is running when the user picks another model, which starts load 2; late
        // pages from load 1 then see 1 != 2 and are discarded.
        var version = ++_previewVersion;

        Images.Clear();

        _state.UxState = UxState.Loading;

        App.Run(() =>
                App.Get<ReportingClient>().GeneratePages(_reportNumber, _queryFilterActions,
                    e => e.Format = FileFormat.Jpg,
                    e => e.Search = model),
            (Action<byte[]>)(pageBytes =>
            {
                // Empty byte arrays are skipped and add no blank page.
                if (pageBytes is { Length: > 0 } && version == _previewVersion)
                {
                    Images.Add(pageBytes.ToBitmapImage());
                }
            }),
            () =>
            {
                // A superseded load ends without touching UxState, which now belongs to the newer
                // load.
                if (version != _previewVersion)
                {
                    return;
                }

                // Empty is shown when generation finished without producing any usable page.
                _state.UxState = Images.IsEmpty()
                    ? UxState.Empty
                    : UxState.Success;
            });
    }

    private void Models_OnSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (_models_box.SelectedItem is not string selectedItem)
        {
            return;
        }

        WpfLogger.TrackClick(this, nameof(Models_OnSelectionChanged), ("model", selectedItem));

        // This option never becomes the model: the box is set back to SelectedModel and a contact
        // form opens. If this handler runs again for that reset, the value is either null, failing
        // the string check, or equal to SelectedModel, so it returns early.
        if (selectedItem == R.Request_another_model)
        {
            _models_box.SelectedItem
                = SelectedModel; // Reset to previous selection if user wants to request another model.

            App.ShowForm(new ContactUsView(R.Request_another_model_for__ + " " + _reportNumber,

                R.Please_contact_us_with_details_about_the_model_you_d_like +
                Environment.NewLine +
                R.Send_us_your_model_samples__report_requirements_by_email));
            return;
        }


        // If user selected the same model, do nothing.
        if (selectedItem == SelectedModel)
        {
            return;
        }

        // Set before LoadPreview because LoadPreview reads SelectedModel for the request.
        SelectedModel = selectedItem;
        Images.Clear();
        _state.UxState = UxState.Loading;

        LoadPreview();
    }

    private void On_Show_PopupBox_Click(object sender, RoutedEventArgs e)
    {
        _popup_box.IsPopupOpen = true;
    }

    private void Download_OnClick(object sender, RoutedEventArgs e)
    {
        WpfLogger.TrackClick(this);

        // There is nothing to download before a preview has produced pages.
        if (Images.IsEmpty())
        {
            return;
        }

        this.DownloadReport(SubTitle, _reportNumber, _selectedModel, _queryFilterActions);
    }


    /// <summary>
    /// async void, so failures inside the try are shown through App.ShowError instead of reaching
    /// the caller.
    /// </summary>
    private async void Printer_OnClick(object sender, RoutedEventArgs a)
    {
        WpfLogger.TrackClick(this);

        try
        {
            if (Images.IsEmpty())
            {
                return;
            }

            var printDocument = new PrintDocument
            {
                DocumentName = SubTitle // Name of the document shown in the print and printer queue.
            };

            printDocument.PrinterSettings.PrintFileName = printDocument.DocumentName;
            // The printer comes from the combo box selection, not from _selectedPrinter; with
            // nothing selected it is an empty string.
            printDocument.PrinterSettings.PrinterName = _printers_box.SelectedItem?.ToString() ?? string.Empty;
            printDocument.PrinterSettings.FromPage = FromPage;

            // checked throws OverflowException for more than 32767 copies, and the outer catch
            // shows that error.
            printDocument.PrinterSettings.Copies = checked((short)Copies);

            printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);

            printDocument.DefaultPageSettings.Landscape = false;
            // First throws if the printer reports no A4 size, and that error is shown the same
            // way.
            var convertedPaperSize =
                printDocument.PrinterSettings.PaperSizes.Cast<PaperSize>().First(e =>
                    e.Kind == PaperKind.A4);
            printDocument.DefaultPageSettings.PaperSize = convertedPaperSize;

            // Counted from 1 and shared by every PrintPage call of this job; each call prints
            // Images[currentPage - 1], so printing starts at the preview image FromPage names.
            var currentPage = FromPage;

            printDocument.PrintPage += (_, args) =>
            {
                try
                {
                    // If FromPage is past the last image, this index throws and the error is
                    // logged. For example, with FromPage 5 and 3 images, the check below sees 5 <
                    // 3 as false and ends the job.
                    var image = Images[currentPage - 1];

                    // The WPF bitmap is encoded to PNG in memory so System.Drawing can load it as
                    // a GDI image for the print page.
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(image));
                    using var stream = new MemoryStream();
                    encoder.Save(stream);
                    stream.Position = 0;

                    using var pageImage = System.Drawing.Image.FromStream(stream);
                    args.Draw(pageImage);
                }
                catch (Exception e)
                {
                    WpfLogger.Log(e);
                    // ignored
                }

                // Set HasMorePages before advancing: with 3 images and no ToPage, page 3 sees currentPage 3 < 3
                // false and ends the job. A page whose drawing failed still advances, so one bad
                // image never stalls printing.
                args.HasMorePages = currentPage < Math.Min(ToPage ?? Images.Count, Images.Count);
                
                currentPage++;
            };

            // Print on the printer
            printDocument.Print();
        }
        catch (Exception e)
        {
            // Reports setup failures, such as a bad copy count or a missing A4 size, to the user.
            await App.ShowError(e);
        }
    }
}
