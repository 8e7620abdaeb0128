/*
 * Shows a document as page images and lets the user print it, save it to disk or upload it to an
 * account. Each public constructor chains to the private one, which sets the titles, applies the
 * query filter, queues printer discovery and looks up the account. The public constructor then
 * fills Images from its own source: an exporter preview, a PDF builder, a sequence of byte arrays
 * or a single PNG stream. Download_OnClick and GetStream check the stored sources in the same
 * order: exporter, builder, PDF factory, loaded images, PNG factory. The first source that is
 * present decides the output. Printing always works from Images.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Printing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using galneTra.Academics.Reporting.Shared.Components;
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Reports;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Security;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.ViewModels.Security.Accounts;
using galneTra.UI.Desktop.Shared.Components.Controls;
using MaterialForms;
using MaterialForms.Tasks;
using MaterialDesignThemes.Wpf;
using ReactiveUI;
using System.Drawing.Printing;

using PngBitmapEncoder = System.Windows.Media.Imaging.PngBitmapEncoder;

using PrintDocument = System.Drawing.Printing.PrintDocument;
using PrintPageEventArgs = System.Drawing.Printing.PrintPageEventArgs;
using PrintPageEventHandler = System.Drawing.Printing.PrintPageEventHandler;
using Image = System.Drawing.Image;
using Margins = System.Drawing.Printing.Margins;
using PaperSize = System.Drawing.Printing.PaperSize;
using galneTra.Platform.Standard.Extensions;
using galneTra.Academics.WPF;
using galneTra.Academics.WPF.Shared;
using Humanizer;

namespace galneTra.UI.Desktop.Platform.Documents;

[ObservableObject]
public partial class PdfViewer : UserControl, IViewFor
{
	/// <summary>
	/// The caller fills this through queryFilterAction. Its ids choose the account to look up, and
	/// every upload in SaveToAccount_OnClick is tagged with it.
	/// </summary>
	private readonly QueryFilter _queryFilter = new();

	/// <summary>
	/// Only the last constructor sets this. It is called again on each download and GetStream, and
	/// each call's stream is disposed where it is used.
	/// </summary>
	private readonly Func<Task<Stream>> _pngStreamFactory;
	/// <summary>
	/// This is optional, and only the PNG-stream constructor sets it. When present it wins over the
	/// shown PNG for both download and GetStream.
	/// </summary>
	private readonly Func<Task<Stream>>? _pdfStreamFactory;

	/// <summary>
	/// At most one of these two is set, by the matching constructor, and either one takes priority
	/// over every other source.
	/// </summary>
	private readonly DataExporter? _exporter;
	private readonly IPdfBuilder? _pdfBuilder;

	[ObservableProperty] private int _copies = 1;
	/// <summary>
	/// This is a 1-based page number into Images, used as the first page printed.
	/// </summary>
	[ObservableProperty] private int _fromPage = 1;
	/// <summary>
	/// These are the pages displayed. Printing and the image-folder export read them in this order.
	/// </summary>
	[ObservableProperty] private ObservableCollection<BitmapImage> _images = [];

	/// <summary>
	/// This is set only when the account lookup returns an item. The save success message reads its
	/// FullName.
	/// </summary>
	private AccountModel? _account;

	/// <summary>
	/// This stays null until the dispatcher callback in the constructor has run.
	/// </summary>
	[ObservableProperty] private List<string> _printers = null!;
	[ObservableProperty] private string _printingStatus = null!;
	[ObservableProperty] private string _saveToAccountText = null!;
	[ObservableProperty] private string _selectedPrinter = null!;
	[ObservableProperty] private string _subTitle = null!;
	[ObservableProperty] private string _title = null!;
	/// <summary>
	/// Null means printing runs through the last image.
	/// </summary>
	[ObservableProperty] private int? _toPage;

	/// <summary>
	/// This is the shared setup. Every public constructor runs it before loading its content.
	/// </summary>
	private PdfViewer(string? title = null, string? subTitle = null, Action<QueryFilter>? queryFilterAction = null)
	{
		InitializeComponent();
		WpfLogger.TrackPageView(this);
		DataContext = this;

		// The backing fields are written directly, which skips the generated property setters and
		// their change notifications.
		_title = title ?? R.PDF_Viewer;
		_subTitle = subTitle ?? _subTitle;

		queryFilterAction?.Invoke(_queryFilter);

		// Printer discovery is queued at DataBind priority, so it runs after the constructor
		// returns. Because it writes _printers without notification, it pushes the list into
		// _printers_box itself.
		Dispatcher.InvokeAsync(() =>
			{
				using var printServer = new PrintServer();
				using var printQueues = printServer.GetPrintQueues([EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections]);
				// Each queue is disposed as soon as its name has been read.
				_printers = printQueues
					.Select(x => { using (x) return x.FullName; })
					.ToList();

				using var defaultQueue = LocalPrintServer.GetDefaultPrintQueue();
				// The default queue goes first, then Distinct keeps only the first copy of each
				// name. For example, [A, B] with default B becomes [B, A, B] and then [B, A], so
				// the default is selected.
				_printers.Insert(0, defaultQueue.FullName);
				_printers = _printers.Distinct().ToList();
				_selectedPrinter = _printers.FirstOrDefault()!;
				_printers_box.ItemsSource = _printers;
				_printers_box.SelectedItem = _selectedPrinter;
			},
			DispatcherPriority.DataBind);


		// The lookup runs only when at least one of these four ids is set.
		if (_queryFilter.Id.NotEmpty() || _queryFilter.OrganizationId.NotEmpty() || _queryFilter.StudentId.NotEmpty() ||
		    _queryFilter.StaffId.NotEmpty())
			App.Run(
				() =>
					App.Get<AccountClient>().Get(
						e =>
						{
							e.Id = _queryFilter.Id;
							e.SchoolId = _queryFilter.SchoolId;
							e.StudentId = _queryFilter.StudentId;
							e.StaffId = _queryFilter.StaffId;
						}),
				item =>
				{
					_account = item;
					// The account name fills both placeholders of the save-to-account text.
					_saveToAccountText = string.Format(
						R.PdfViewer_PdfViewer_Save_to__0__account_1__2__will_be_able_to_view_and_download_this_document_,
						item.FullName, Environment.NewLine, item.FullName);
				});
	}

	public PdfViewer(
		DataExporter exporter,
		string? title = null,
		string? subTitle = null,
		Action<QueryFilter>? queryFilterAction = null)
		: this(title, subTitle, queryFilterAction)
	{
		_exporter = exporter;

		// Every preview image becomes a page and switches the state to Idle. The last callback
		// sets Empty when no image was added.
		App.Run(
			() => _exporter.Preview(new ExportSettings(App.Settings.Workspace.Account)),
			image =>
			{
				Images.Add(image.ToBitmapImage());
				_state.UxState = UxState.Idle;
			},
			() => _state.UxState = _images.IsEmpty() ? UxState.Empty : UxState.Idle);
	}

	public PdfViewer(
		IPdfBuilder pdfBuilder,
		string? title = null,
		string? subTitle = null,
		Action<QueryFilter>? queryFilterAction = null)
		: this(title, subTitle, queryFilterAction)
	{
		_pdfBuilder = pdfBuilder;

		App.Run(
			() => _pdfBuilder.GetImages(),
			image =>
			{
				Images.Add(image.ToBitmapImage());
				_state.UxState = UxState.Idle;
			},
			() => _state.UxState = _images.IsEmpty() ? UxState.Empty : UxState.Idle);
	}

	/// <summary>
	/// Each byte array becomes a page. No source field is stored, so a download goes through the
	/// loaded images.
	/// </summary>
	public PdfViewer(Func<IAsyncEnumerable<byte[]>> pdfStreamFunc,
		string? title = null,
		string? subTitle = null,
		Action<QueryFilter>? queryFilterAction = null)
		: this(title, subTitle, queryFilterAction)
	{
		App.Run(
			pdfStreamFunc,
			pdfStream => { Images.Add(pdfStream.ToBitmapImage()); },
			() => _state.UxState = _images.IsEmpty() ? UxState.Empty : UxState.Idle);
	}


	/// <summary>
	/// The PNG stream is read fully into a byte array and shown as one page. With no completion
	/// callback, the state leaves loading only when that image arrives.
	/// </summary>
	public PdfViewer(
		Func<Task<Stream>> pngStreamFactory,
		Func<Task<Stream>>? pdfStreamFactory = null,
		string? title = null,
		string? subTitle = null,
		Action<QueryFilter>? queryFilterAction = null)
		: this(title, subTitle, queryFilterAction)
	{
		_pngStreamFactory = pngStreamFactory;
		_pdfStreamFactory = pdfStreamFactory;

		App.Run<byte[]>(
			async () =>
			{
				await using var stream = await _pngStreamFactory();
				using var ms = new MemoryStream();
				await stream.CopyToAsync(ms);
				return ms.ToArray();
			},
			imageBytes =>
			{
				Images.Add(imageBytes.ToBitmapImage());
				_state.UxState = UxState.Idle;
			});
	}

	public object? ViewModel { get; set; }

	private void On_Show_PopupBox_Click(object sender, RoutedEventArgs e)
	{
		_popup_box.IsPopupOpen = true;
	}

	private async void Download_OnClick(object sender, RoutedEventArgs e)
	{
		WpfLogger.TrackClick(this, nameof(Download_OnClick));

		// The method returns when there is nothing at all to export.
		if (Images.IsEmpty() && _exporter is null && _pdfBuilder is null && _pdfStreamFactory is null &&
		    _pngStreamFactory is null) return;

		// The viewer is closed before the progress dialog, and the finally block closes it again.
		App.CloseForm(this);

		App.ShowProgress(async controller =>
		{
			try
			{
				// The guarded cases are tested top to bottom, and the first match wins. With both
				// factories set, the shown PNG page is ignored and the PDF is saved.
				switch (true)
				{
					case true when _exporter is not null:
						await ExportWithExporter(controller);
						break;
					case true when _pdfBuilder is not null:
						await ExportWithPdfBuilder(controller);
						break;
					case true when _pdfStreamFactory is not null:
						await ExportWithPdfStream(controller);
						break;
					case true when !Images.IsEmpty():
						await ExportWithImages(controller);
						break;
					case true when _pngStreamFactory is not null:
						await ExportWithPngStream(controller);
						break;
					default:
						throw new Exception(R.Error_exporting_data);
				}
			}
			catch (Exception exception)
			{
				await App.ShowError(exception);
			}
			finally
			{
				// The bar is filled whether the export succeeded, failed or was cancelled.
				controller.Progress = controller.Maximum;
				App.CloseForm(this);
			}
		}, message: R.Exporting_to_PDF_file___);
	}

	private async void Printer_OnClick(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this, nameof(Printer_OnClick));

		try
		{
			if (Images.IsEmpty()) return;

			var document = new PrintDocument
			{
				DocumentName = _subTitle ?? Lang.AppName,
			};
			document.PrinterSettings.PrintFileName = document.DocumentName;
			// An empty name is used when no printer is selected.
			document.PrinterSettings.PrinterName = _printers_box.SelectedItem?.ToString() ?? string.Empty;
			document.PrinterSettings.FromPage = _fromPage;
			// PrinterSettings.Copies is a short, hence the cast.
			document.PrinterSettings.Copies = (short)_copies;
			document.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
			document.DefaultPageSettings.Landscape = false;

			// First throws if the printer lists no A4 size. That is caught below and shown as an
			// error.
			var a4 = document.PrinterSettings.PaperSizes.Cast<PaperSize>().First(e => e.Kind == PaperKind.A4);
			document.DefaultPageSettings.Landscape = false;
			document.DefaultPageSettings.PaperSize = a4;

			// One PrintPage call per image from FromPage, in order; currentPage is 1-based, so with 3
			// images and no ToPage HasMorePages is true after pages 1 and 2 and false after page 3.
			var currentPage = _fromPage;
			document.PrintPage += (_, args) =>
			{
				try
				{
					// currentPage is 1-based, so page 1 reads index 0.
					var image = _images[currentPage - 1];
					var encoder = new PngBitmapEncoder
					{
						Frames = { BitmapFrame.Create(image) }
					};

					// The WPF bitmap is re-encoded as PNG in memory and loaded as a System.Drawing
					// image, the type PrintDocument draws.
					using var ms = new MemoryStream();
					encoder.Save(ms);
					ms.Position = 0;
					using Image img = Image.FromStream(ms);

					args.Draw(img);
				}
				catch (Exception e)
				{
					// A page that fails is logged, and the HasMorePages check below still runs, so
					// printing continues.
					WpfLogger.Log(e);
				}

				args.HasMorePages = currentPage < Math.Min(_toPage ?? Images.Count, Images.Count);
				currentPage++;
			};

			// Print raises PrintPage once per page until HasMorePages is false.
			document.Print();
		}
		catch (Exception e)
		{
			await App.ShowError(e);
		}
	}

	/// <summary>
	/// This returns the document in memory, using the same source order as Download_OnClick. The
	/// caller owns the streams, and the image path returns one PNG stream per page tagged as Zip.
	/// </summary>
	public async Task<(Stream[] Streams, FileFormat Format)> GetStream()
	{
		if (_exporter is not null)
		{
			return await ExportAsMemoryStream();
		}

		if (_pdfBuilder is not null)
		{
			return await ExportAsMemoryStreamFromBuilder();
		}

		if (_pdfStreamFactory is not null)
		{
			await using var stream = await _pdfStreamFactory();

			var ms = new MemoryStream();
			await stream.CopyToAsync(ms);

			// The stream is rewound so the reader starts at the first byte.
			ms.Position = 0;
			return ([ms], FileFormat.Pdf);
		}

		if (!_images.IsEmpty())
		{
			// This image path runs inside App.Run.
			return await App.Run(ExportImagesToMemory);
		}

		if (_pngStreamFactory is not null)
		{
			await using var stream = await _pngStreamFactory();

			var ms = new MemoryStream();
			await stream.CopyToAsync(ms);

			ms.Position = 0;
			return ([ms], FileFormat.Png);
		}

		throw new Exception(R.Error_exporting_data);
	}


	private async void SaveToAccount_OnClick(object sender, RoutedEventArgs a)
	{
		WpfLogger.TrackClick(this, nameof(SaveToAccount_OnClick));

		if (_queryFilter is null) return;

		// The viewer closes before the upload, and the finally block closes it again after the
		// upload.
		App.CloseForm(this);

		App.ShowProgress(
			async controller =>
			{
				try
				{
					var (streams, format) = await GetStream();
					foreach (var stream in streams)
					{
						// The bracketed number is the stream's 1-based position, so a second
						// stream gets [2].
						var fileName =
							$"{_subTitle ?? _title} {DateTime.UtcNow:dd-MMM-yy} [{Array.IndexOf(streams, stream) + 1}].{format.GetExtension()}";

						await App.Get<FileClient>().Upload(
							stream,
							fileName,
							e => controller.Progress = e.Percentage,
							e => e.With(_queryFilter));

						// Each stream is disposed after its upload, because GetStream handed
						// ownership here.
						stream.Dispose();
					}

					App.ShowSuccess(string.Format(R.PdfViewer_SaveToAccount_OnClick__0__has_been_saved_to__1__space_,
						_subTitle ?? _title, _account!.FullName));
				}
				catch (Exception e)
				{
					await App.ShowError(e);
				}
				finally
				{
					controller.Progress = controller.Maximum;
					App.CloseForm(this);
				}
			},
			message: R.Saving___);
	}

	private async Task ExportWithExporter(ProgressController progressController)
	{
		// totalExported starts at 0 and takes each reported value. If the last report carries
		// null, the result is treated as nothing to export.
		int? totalExported = 0;

		await _exporter!
			.OnProgress(async context =>
			{
				if (context.Error is { } error)
				{
					await App.ShowError(error);
				}
				else
				{
					// Progress fields are updated on the UI thread because the callback may run
					// elsewhere.
					await Dispatcher.InvokeAsync(() =>
					{
						totalExported = context.Value;
						progressController.Message = context.SubTitle;
						progressController.Progress = context.Value;
					});
				}
			})
			.ExportToPdf(new ExportSettings(App.Settings.Workspace.Account));

		if (totalExported is null)
		{
			await App.ShowError(R.No_records_to_export_);
			return;
		}

		// ToWords spells the count out, so 12 becomes "twelve".
		App.ShowSuccess(string.Format(R.Exported__0__records_to_pdf, totalExported.Value.ToWords()).Sentencize());
	}

	private async Task ExportWithPdfBuilder(ProgressController progressController)
	{
		// The builder does its own saving, and its bool reports success.
		if (_pdfBuilder!.Export())
		{
			progressController.Message = R.PDF_file_exported_successfully_;
			// Maximum - 1 leaves the final step to the finally block in Download_OnClick.
			progressController.Progress = progressController.Maximum - 1;
			_ = App.ShowToast(R.PDF_file_exported_successfully_, background: false);
		}
		else
		{
			progressController.Message = R.Error_exporting_data;
			progressController.Progress = progressController.Maximum - 1;
			await App.ShowError(R.Error_exporting_data);
		}
	}

	private async Task ExportWithPdfStream(ProgressController progressController)
	{
		if (_pdfStreamFactory is null) return;

		string fileName;

		// In dev builds the file goes straight to Downloads with a timestamped name, without a
		// dialog.
		if (SettingBase.IsDev)
		{
			var directory = KnownFolders.Downloads.AbsolutePath;
			fileName = Path.Combine(directory,
				$"{_subTitle ?? _title} {DateTime.Now:dd-MMM-yy HH-mm-ss}.pdf");
		}
		else
		{
			var dialog = new Microsoft.Win32.SaveFileDialog
			{
				Title = R.PDF_Viewer,
				FileName = _subTitle ?? _title,
				DefaultExt = ".pdf",
				Filter = "PDF Files (*.pdf)|*.pdf"
			};
			// If the dialog is cancelled, nothing is written. The caller's finally still fills the
			// bar and closes.
			if (dialog.ShowDialog() != true) return;

			fileName = dialog.FileName;
		}

		// The factory is called again, so this gets a fresh stream rather than the preview's.
		await using var stream = await _pdfStreamFactory();

		// FileMode.Create overwrites an existing file of the same name.
		await using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
		await stream.CopyToAsync(fileStream);
		await fileStream.FlushAsync();

		progressController.Message = R.File_saved_successfully_;
		progressController.Progress = progressController.Maximum - 1;
		_ = App.ShowToast(R.File_saved_successfully_, background: false);
	}

	/// <summary>
	/// This mirrors ExportWithPdfStream, but for the PNG factory and a .png file.
	/// </summary>
	private async Task ExportWithPngStream(ProgressController progressController)
	{
		if (_pngStreamFactory is null) return;

		string fileName;

		if (SettingBase.IsDev)
		{
			var directory = KnownFolders.Downloads.AbsolutePath;
			fileName = Path.Combine(directory,
				$"{_subTitle ?? _title} {DateTime.Now:dd-MMM-yy HH-mm-ss}.png");
		}
		else
		{
			var dialog = new Microsoft.Win32.SaveFileDialog
			{
				Title = R.PDF_Viewer,
				FileName = _subTitle ?? _title,
				DefaultExt = ".png",
				Filter = "PNG Files (*.png)|*.png"
			};
			if (dialog.ShowDialog() != true) return;

			fileName = dialog.FileName;
		}

		await using var stream = await _pngStreamFactory();

		await using var fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
		await stream.CopyToAsync(fileStream);
		await fileStream.FlushAsync();

		progressController.Message = R.File_saved_successfully_;
		progressController.Progress = progressController.Maximum - 1;
		_ = App.ShowToast(R.File_saved_successfully_, background: false);
	}

	/// <summary>
	/// Every page is written as a numbered PNG, 1.png, 2.png and so on, in a new timestamped
	/// subfolder.
	/// </summary>
	private async Task ExportWithImages(ProgressController progressController)
	{
		var directory = string.Empty;

		if (SettingBase.IsDev)
		{
			directory = KnownFolders.Downloads.AbsolutePath + "/cards";
		}
		else
		{
			var dialog = new Microsoft.Win32.OpenFolderDialog
			{
				Title = R.Please_choose_a_folder_to_save_the_images
			};
			if (dialog.ShowDialog() == true) directory = dialog.FolderName;
		}

		// A cancelled folder dialog leaves directory empty, and nothing is written.
		if (string.IsNullOrEmpty(directory)) return;

		// The timestamped subfolder keeps repeated exports from overwriting each other.
		var subDirectory = Path.Combine(directory, DateTime.Now.ToString("dd-MMM-yy HH-mm-ss"));
		Directory.CreateDirectory(subDirectory);

		var imageCount = 1;
		foreach (var image in _images)
		{
			await using var fileStream = new FileStream(Path.Combine(subDirectory, $"{imageCount}.png"), FileMode.Create,
				FileAccess.Write);
			var encoder = new PngBitmapEncoder
			{
				Frames = { BitmapFrame.Create(image) }
			};

			encoder.Save(fileStream);
			await fileStream.FlushAsync();

			// This is integer division, so with 3 images each step adds 33.
			progressController.Progress += 100 / _images.Count;
			imageCount++;
		}

		_ = App.ShowToast(R.File_saved_successfully_, background: false);
	}

	/// <summary>
	/// The exporter writes the PDF into the stream. Errors are shown through the progress callback
	/// rather than thrown.
	/// </summary>
	private async Task<(Stream[] Streams, FileFormat Format)> ExportAsMemoryStream()
	{
		var memoryStream = new MemoryStream();
		await _exporter!
			.OnProgress(async context =>
			{
				if (context.Error is { } error)
				{
					await App.ShowError(error);
				}
			}).ExportToPdf(new ExportSettings(App.Settings.Workspace.Account), memoryStream);

		return ([memoryStream], FileFormat.Pdf);
	}

	private async Task<(Stream[] Streams, FileFormat Format)> ExportAsMemoryStreamFromBuilder()
	{
		var memoryStream = new MemoryStream();
		// The builder writes its PDF straight into the memory stream.
		await _pdfBuilder!.Export(memoryStream);
		return ([memoryStream], FileFormat.Pdf);
	}

	/// <summary>
	/// Each page is encoded to its own PNG stream, placed at the page's index in Images.
	/// </summary>
	private async Task<(Stream[] Streams, FileFormat Format)> ExportImagesToMemory()
	{
		var memoryStreams = new Stream[Images.Count];
		foreach (var image in Images)
		{
			var memoryStream = new MemoryStream();
			var encoder = new PngBitmapEncoder
			{
				Frames = { BitmapFrame.Create(image) }
			};

			encoder.Save(memoryStream);
			await memoryStream.FlushAsync();

			memoryStreams[Images.IndexOf(image)] = memoryStream;
		}

		// The streams are separate PNGs, yet the result is tagged as Zip.
		return (memoryStreams, FileFormat.Zip);
	}
}
