/*
 * Lists, uploads, downloads and deletes the files of one student or staff member, with the control
 * acting as its own view model. The constructor sets the control as its DataContext and watches
 * StudentId and StaffId; once either is non-empty, changes reload the list through Refresh.
 * Refresh asks FileClient for the owner's files through App.Run and, when finished, shows the data
 * or empty state. Each handler calls Refresh at the end so the list matches the server again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.ComponentModel;

using Microsoft.Win32;

using ReactiveUI;

using galneTra.App.Sdk.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Indentifier;
using galneTra.Platform.ViewModels.Shared.Files;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Logging;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.UI.Desktop.Extensions.Middlewares;

using Task = System.Threading.Tasks.Task;

namespace galneTra.UI.Desktop.Views.Accounts;

[ObservableObject]
public partial class DocumentsView : IViewFor, IActivatableView, IRefresh
{
	private bool _isReadOnly;

	public DocumentsView()
	{
		InitializeComponent();
		DataContext = this;
		Tracky.TrackPageView(this);

		// Skips the pair when both ids are empty and drops a repeat of the same pair. The throttle
		// waits for 500 ms of quiet, so setting both ids in a row gives a single Refresh.
		this.WhenAnyValue(e => e.StudentId, e => e.StaffId)
		    .Where(e => !e.Item1.IsEmpty || !e.Item2.IsEmpty)
			.DistinctUntilChanged()
		    .Throttle(TimeSpan.FromMilliseconds(500), RxApp.MainThreadScheduler)
			.Subscribe(_ => Refresh());
	}

	public bool IsReadOnly
	{
		get => _isReadOnly;
		set
		{
			// Only the upload button is hidden, and Hidden keeps its layout row; the Download
			// buttons in each row stay usable, and Delete_OnClick ignores clicks while read-only.
			_add_doc.Visibility = value ? Visibility.Hidden : Visibility.Visible;
			_isReadOnly = value;
		}
	}

	[ObservableProperty] private Id _studentId;
	[ObservableProperty] private Id _staffId;

	public void Refresh()
	{
		App.Run(_doc_list, () => App.Get<FileClient>().All(e => e.WithStaff(StaffId).WithStudent(StudentId)),
			null,
			() => _doc_list.ItemsSource = null,
			onFinish: () => _state.UxState = _doc_list.HasItems ? UxState.Data : UxState.NoData);
	}

	private async void Upload_OnClick(object sender, RoutedEventArgs a)
	{
		Tracky.TrackClick(this);

		try
		{
			var files = FileHelper.BrowseDocuments(Lang.Please_select_files, allowMany: true);

			if (files.IsEmpty())
			{
				return;
			}

			_bar.UxState = UxState.Loading;

			foreach (var e in files)
			{
				// The extension is rebuilt in enum casing: ".PDF" gives 'P' plus "df", so "Pdf" is
				// parsed into FileFormat.
				var file = new FileModel()
				{
					Name = Path.GetFileName(e.LocalPath),
					Extension = (Path.GetExtension(e.LocalPath)[1] + Path.GetExtension(e.LocalPath)[2..].ToLower()).ToEnum<FileFormat>()
				};

				// Puts the new file in front of the shown items so it appears before its upload
				// ends; the final Refresh replaces this list with the server's.
				_doc_list.ItemsSource = new List<FileModel>()
				{
					file,
				}.Union((_doc_list.ItemsSource as List<FileModel>) ?? new List<FileModel>()).ToList();

				await App.Get<FileClient>().Upload(e, m => m.WithStudent(StudentId).WithStaff(StaffId));

				App.ShowSuccess(string.Format(Lang.Uploaded_successfully, file.Name));
			}
		}
		catch (Exception e)
		{
			// Errors are logged and shown, and the loop stops at the first failing file.
			Loggy.Log(e);
			await App.ShowError();
		}
		finally
		{
			_bar.UxState = UxState.Data;
			Refresh();
		}
	}

	private async void Download_OnClick(object sender, RoutedEventArgs a)
	{
		Tracky.TrackClick(this);

		// The button's parent is the row's StackPanel, whose DataContext is that row's FileModel.
		var file = ((FrameworkElement) ((FrameworkElement) sender).Parent).DataContext as FileModel;
		if (file == default)
		{
			return;
		}

		try
		{
			var saveFileDialog = new SaveFileDialog()
			{
				FileName = file.Name,
				RestoreDirectory = true,
			};

			if (saveFileDialog.ShowDialog() == false)
			{
				return;
			}

			_bar.UxState = UxState.Loading;
			((Button) sender).IsEnabled = false;

			// Keeps the chosen folder and name but forces the extension from the file's format, so
			// "C:\Docs\report.txt" with short name "pdf" becomes "C:\Docs\report.pdf".
			var fileName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(saveFileDialog.FileName) ?? string.Empty,
					Path.GetFileNameWithoutExtension(saveFileDialog.FileName)),
				file.Extension.GetDisplay()!.ShortName);
			var bytes = await App.Get<FileClient>().Download(file.Id);
			if (bytes.IsEmpty())
			{
				return;
			}

			using var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);

			stream.Write(bytes, 0, bytes.Length);
			stream.Flush();

			App.ShowSuccess(string.Format(Lang.Downloaded_successfully, file.Name));

			FileHelper.OpenFolderWithFile(new(fileName));
		}
		catch (Exception e)
		{
			Loggy.Log(e);
			await App.ShowError();
		}
		finally
		{
			_bar.UxState = UxState.Data;
			((Button) sender).IsEnabled = true;
			Refresh();
		}
	}

	private void Delete_OnClick(object sender, RoutedEventArgs a)
	{
		Tracky.TrackClick(this);

		var file = ((FrameworkElement) ((FrameworkElement) sender).Parent).DataContext as FileModel;
		if (file == default || _isReadOnly)
		{
			return;
		}

		App.Ask(string.Format(Lang.Are_you_sure_you_want_to_delete__0___, file.Name), null,
			Lang.Continue.ToUpper(), onOk: async () =>
			{
				// Refresh runs only after the delete call and its confirmation message complete.
				await MessagingHandler.ShowConfirmation(App.Get<FileClient>().DeleteByIdAsync(file.Id),
					Lang.Deleted_successfully);
				Refresh();
			});
	}

	/// <summary>
	/// Returns the control itself; assignments are ignored because the view serves as its own
	/// model.
	/// </summary>
	public object ViewModel
	{
		get => this;
		set { }
	}
}
