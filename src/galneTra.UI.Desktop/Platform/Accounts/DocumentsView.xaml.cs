/*
 * A WPF user control that lists the documents attached to either a student or a staff member, and
 * lets the user upload, download and delete them. The control serves as its own view model.
 * Setting StudentId or StaffId triggers a throttled Refresh, which reloads the list through
 * FileClient. Each file action shows a processing state on the bar while it runs and ends with
 * another Refresh. IsReadOnly hides the add button and blocks deletes, but downloads still work.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ReactiveUI;
using System.Collections.ObjectModel;
using System.IO;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.App.Sdk.Shared;
using galneTra.Platform.Standard.Constructs.Data;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Entities;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.UI.Desktop.Shared.Extensions.Middlewares;
using galneTra.Academics.WPF;
using CrudOperation = galneTra.Platform.Standard.Models.Processing.EntityAction;
using ResourceKey = galneTra.Academics.ViewModels.Resources.R;
using FileEntryModel = galneTra.Platform.ViewModels.Shared.Files.FileEntryModel;

namespace galneTra.UI.Desktop.Platform.Accounts;

/// <summary>
/// Interaction logic for DocumentsView.xaml
/// </summary>
[ObservableObject]
public partial class DocumentsView : UserControl, IViewFor, IActivatableView, IRefresh
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentsView"/> class.
    /// </summary>
    public DocumentsView()
    {
        InitializeComponent();
        // XAML bindings resolve against this control's own properties, which matches ViewModel
        // returning this.
        DataContext = this;
        this.TrackPageView();
        // Fires only when at least one id is non-empty, and DistinctUntilChanged drops repeated id
        // pairs. The 500 ms throttle on the main thread means that setting both ids in quick
        // succession produces a single Refresh, using the last pair.
        this.WhenAnyValue(viewModel => viewModel.StudentId, viewModel => viewModel.StaffId)
            .Where(e => !e.Item1.IsEmpty || !e.Item2.IsEmpty)
            .DistinctUntilChanged()
            .Throttle(TimeSpan.FromMilliseconds(500), RxSchedulers.MainThreadScheduler)
            .Subscribe(_ => Refresh());
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is read only.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is read only; otherwise, <c>false</c>.
    /// </value>
    public bool IsReadOnly
    {
        get => _isReadOnly;
        set
        {
            // Hidden keeps the button's layout space, whereas Collapsed would remove it.
            _add_doc.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            _isReadOnly = value;
        }
    }

    /// <summary>
    /// Gets or sets the view model.
    /// </summary>
    /// <value>
    /// The data context.
    /// </value>
    public object? ViewModel
    {
        get => this;
        // Assigning a view model is not supported because this control is its own view model.
        set => throw new NotSupportedException();
    }

    /// <summary>
    /// The generated StaffId and StudentId properties raise change notifications, which the
    /// WhenAnyValue subscription in the constructor depends on.
    /// </summary>
    [ObservableProperty] private Id _staffId;
    [ObservableProperty] private Id _studentId;
    private bool _isReadOnly;

    private async void Upload_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        try
        {
            var files = FileHelper.BrowseDocuments(ResourceKey.Please_select_files, null, null, true);
            // This return is inside the try block, so the finally block still resets the bar and
            // refreshes even when nothing was picked.
            if (files.IsEmpty()) return;
            _bar.UxState = UxState.Processing;
            foreach (var file in files)
            {
                // The format keeps the first character after the dot and lowercases the rest
                // before parsing, so ".DOCX" becomes "Docx". A file without an extension throws
                // here, and the catch block handles it. The new entry goes to the top of the list
                // as a placeholder until the closing Refresh reloads the list.
                var fileModel = new FileEntryModel
                {
                    Name = Path.GetFileName(file.LocalPath), Type = (Path.GetExtension(file.LocalPath)[1..2] + Path.GetExtension(file.LocalPath)[2..].ToLower()).ToEnum<FileFormat>()
                };
                ((ObservableCollection<FileEntryModel>)_doc_list.ItemsSource).Insert(0, fileModel);
                // The upload is tagged with its owner: the staff member when StudentId is empty,
                // otherwise the student. This is the same preference Refresh uses when it filters
                // the list.
                await App.Get<FileClient>().Upload(file, null, e =>
                {
                    if (StudentId.IsEmpty)
                    {
                        e.EntityId = StaffId;
                        e.Entity = "Staff";
                    }
                    else
                    {
                        e.EntityId = StudentId;
                        e.Entity = EntityKind.Of<galneTra.Academics.ViewModels.Students.StudentModel>();
                    }
                });
                App.ShowSuccess(string.Format(ResourceKey.Uploaded_successfully, fileModel.Name));
            }
        }
        catch (Exception ex)
        {
            // A failure stops the remaining files and is shown, but those already uploaded stay,
            // and the refresh still runs.
            ex.Log();
            await App.ShowError();
        }
        finally
        {
            _bar.UxState = UxState.Normal;
            Refresh();
        }
    }

    private async void Download_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        // The clicked button's parent carries the row's FileEntryModel as its DataContext. Any
        // other DataContext gives null, and the click is ignored.
        var item = ((FrameworkElement)((FrameworkElement)sender).Parent).DataContext as FileEntryModel;
        if (item is null) return;
        try
        {
            var dialog = new Microsoft.Win32.SaveFileDialog { FileName = item.Name, RestoreDirectory = true };
            // ShowDialog returns a nullable bool, so only an explicit false cancels. The return
            // still runs the finally block, which re-enables the button and refreshes the list.
            if (dialog.ShowDialog() == false)
            {
                return;
            }

            _bar.UxState = UxState.Processing;
            ((Button)sender).IsEnabled = false;
            // The saved path keeps the chosen folder and base name but takes its extension from
            // the item's format display short name, whatever extension the user typed.
            var fileName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(dialog.FileName) ?? string.Empty, Path.GetFileNameWithoutExtension(dialog.FileName)),
                item.Type.GetDisplay().ShortName);
            // The file is created only after a non-empty download, so an empty or missing
            // response leaves no file behind and shows no success message.
            if (await App.Get<FileClient>().Download(item.Id) is { } bytes && !bytes.IsEmpty())
            {
                // FileMode.Create overwrites a file that already exists at this path.
                await using var stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
                App.ShowSuccess(string.Format(ResourceKey.Downloaded_successfully, item.Name));
                FileHelper.OpenFolderWithFile(new Uri(fileName));
            }
        }
        catch (Exception ex)
        {
            ex.Log();
            await App.ShowError();
        }
        finally
        {
            _bar.UxState = UxState.Normal;
            ((Button)sender).IsEnabled = true;
            Refresh();
        }
    }

    private void Delete_OnClick(object sender, RoutedEventArgs a)
    {
        this.TrackClick();
        var item = ((FrameworkElement)((FrameworkElement)sender).Parent).DataContext as FileEntryModel;
        // Deletes are blocked in read-only mode, even though the row's button is still clickable.
        if (item is null || _isReadOnly) return;
        // Nothing is deleted until the user confirms. The list is refreshed only after the delete
        // call completes and its result has been shown.
        App.Ask(string.Format(ResourceKey.Are_you_sure_you_want_to_delete__0___, item.Name), null, ResourceKey.Continue.ToUpper(), async void () =>
        {
            _ = await App.Get<FileClient>().DeleteByIdAsync(item.Id).ShowResult(ResourceKey.Deleted_successfully);
            Refresh();
        });
    }

    /// <summary>
    /// Refreshes this instance.
    /// </summary>
    public void Refresh()
    {
        // Loads the files for the current workspace organization and for the student if StudentId
        // is set, otherwise for the staff member. Once loading finishes, _state shows Empty when
        // the list has no items.
        App.Run(_doc_list, () => App.Get<FileClient>().All(e =>
        {
            e.WithOrganization(App.Settings.Workspace.Account.OrganizationId);
            e.Action = CrudOperation.Update;
            if (StudentId.NotEmpty())
            {
                e.EntityId = StudentId;
                e.Entity = EntityKind.Of<galneTra.Academics.ViewModels.Students.StudentModel>();
            }
            else
            {
                e.EntityId = StaffId;
                e.Entity = "Staff";
            }
        }), null, items => items.Clear(), null, _ => _state.UxState = _doc_list.HasItems ? UxState.Normal : UxState.Empty);
    }
}
