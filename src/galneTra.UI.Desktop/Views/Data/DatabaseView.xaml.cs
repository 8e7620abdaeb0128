/*
 * Backs the school data screen: each button handler asks for confirmation with App.Ask, calls
 * SchoolClient, StudentClient or BackupClient taken from App.Get, and reports the outcome through
 * App alerts, success messages or error dialogs. The backup list is loaded by Refresh, which also
 * sets the _state overlay to data, empty or error. Buttons in a backup row find their BackupModel
 * through the clicked element's DataContext, and every backup call identifies the backup by its
 * CreatedOn value. Backup files use the assembly product name as their extension, both when
 * filtering uploads and when naming downloads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MaterialForms;
using MaterialForms.Tasks;
using galneTra.App.Sdk.Schools;
using galneTra.App.Sdk.Security;
using galneTra.Platform.WPF.Export;
using galneTra.Platform.WPF.Export.Html;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Helpers;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Geo.Standard;
using galneTra.Platform.Geo.Standard.Culture;
using galneTra.Platform.Models.Shared.Enums;
using galneTra.Platform.WPF.Shared;
using galneTra.Platform.WPF.Shared.Controls;
using galneTra.Platform.WPF.Shared.Telemetry;
using galneTra.Platform.ViewModels.Security.Backups;
using galneTra.Platform.ViewModels.Students;
using galneTra.UI.Desktop.ViewModels.Enums;
using galneTra.UI.Desktop.Views.Main;
using Microsoft.Win32;
using ReactiveUI;

namespace galneTra.UI.Desktop.Views.Data
{
    /// <summary>
    /// Interaction logic for DatabaseView.xaml
    /// </summary>
    public partial class DatabaseView : IRefresh
    {
        public DatabaseView()
        {
            InitializeComponent();
            Tracky.TrackPageView(this);
            // Refresh writes to _backup_items and _state, so it must run after InitializeComponent
            // has created those named elements.
            Refresh();
        }

        /// <summary>
        /// Deletes the school of the signed-in account after confirmation, then navigates to
        /// LoginView from the callback of the success alert.
        /// </summary>
        void DeleteData_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick<DatabaseView>(this, nameof(DeleteData_OnClick));

            App.CloseFlyout(() =>
            {
                App.Ask(Lang.DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__, null, Lang.Delete.ToUpper(), async () =>
                {
                    // Hides the delete and seed buttons so they cannot be clicked again while the
                    // request is running.
                    _button_panel.Visibility = Visibility.Collapsed;
                    _busy_indicator.IsBusy = true;
                    _busy_indicator.BusyContent = Lang.DatabaseView_Deleting___;

                    try
                    {
                        await App.Get<SchoolClient>().DeleteByIdAsync(App.Settings.Account.SchoolId);
                        // The busy indicator is cleared on both the success path and the error
                        // path before a dialog is shown.
                        _busy_indicator.IsBusy = false;

                        App.ShowAlert(Lang.DatabaseView_All_data_is_deleted_successfully_, () => App.Navigate(new LoginView()));
                    }
                    catch (Exception e)
                    {
                        _busy_indicator.IsBusy = false;
                        _button_panel.Visibility = Visibility.Visible;
                        await App.ShowError(e);
                    }
                });
            });
        }

        /// <summary>
        /// Replaces the school's data with generated test data after confirmation, showing progress
        /// in a dialog hosted in RootDialog, with a maximum of 100.
        /// </summary>
        void SeedData_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick<DatabaseView>(this, nameof(SeedData_OnClick));

            App.CloseFlyout(() =>
            {
                App.Ask(Lang.All_existing_data_will_be_deleted_are_sure_to_continue__, null, Lang.Delete.ToUpper(), () =>
                {
                    _button_panel.Visibility = Visibility.Collapsed;
                    App.CloseForm(this);

                    App.ShowProgress(controller =>
                    {
                        var seedDone = false;
                        var messageCount = 0;
                        // Seed returns an observable: each emitted value is shown as a progress
                        // message, an error goes to the second callback and completion goes to the
                        // third. Because the subscription runs on the task pool, the error and
                        // completion callbacks go through Dispatcher before they touch controls or
                        // close the form.
                        App.Get<SchoolClient>()
                            .Seed(App.Settings.Account.SchoolId, 50, 10, 3, 3)
                            .SubscribeOn(RxApp.TaskpoolScheduler)
                            .Subscribe(async progress =>
                            {
                                var current = ++messageCount;
                                controller.Message = progress;
                                for (int i = 1; i < 100; i++)
                                {
                                    if (seedDone || current != messageCount) return;
                                    controller.Progress = i;
                                    await Task.Delay(1000);
                                }
                                if (seedDone || current != messageCount) return;
                                controller.Message = Lang.Finishing____;
                            }, error =>
                            {
                                seedDone = true;
                                // Shows the button panel that was hidden at the start again, and
                                // sets progress to 100 before closing the progress form and
                                // showing the error.
                                Dispatcher.InvokeAsync<Task>(async () =>
                                {
                                    _busy_indicator.IsBusy = false;
                                    _button_panel.Visibility = Visibility.Visible;
                                    controller.Progress = 100;
                                    App.CloseForm(this);
                                    await App.ShowError(error);
                                });
                            }, async () =>
                            {
                                // UpdateAccount is awaited first, so it has finished before the
                                // progress dialog closes and the success alert appears.
                                seedDone = true;
                                await App.UpdateAccount();
                                await Dispatcher.InvokeAsync(() =>
                                {
                                    controller.Progress = 100;
                                    App.CloseForm(this);
                                    App.ShowAlert(
                                        Lang.Testing_data_added_successfully__you_can_delete_all_data_from_setting_after_you_finished_testing_);
                                });
                            });
                    }, null, null, Lang.Adding_test_data___, null, false, 100, "RootDialog");
                });
            });
        }

        /// <summary>
        /// The using block wraps the awaited ShowForm, so the importer is disposed only after the
        /// form's task completes.
        /// </summary>
        async void Import_data_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick<DatabaseView>(this, nameof(Import_data_OnClick));

            using (var importer = new ImportStudents())
                await App.ShowForm(importer, _ => { });
        }

        /// <summary>
        /// Builds an export with two parts: the current school record, and one row per student
        /// whose columns are named by the Lang headers given to Property.
        /// </summary>
        async void Export_data_OnClick(object sender, RoutedEventArgs a)
        {
            Tracky.TrackClick<DatabaseView>(this, nameof(Export_data_OnClick));

            await App.ShowForm(new ExportTo(exporter =>
            {
                exporter.WithData(async x => x.Add(await App.Get<SchoolClient>().ByIdAsync(App.Settings.Account.SchoolId)))
                    .Add<StudentModel>(async data =>
                    {
                        // Students are queried with an empty status array, the account's school,
                        // Search set to Lang.All and Take set to int.MaxValue, so every matching
                        // student comes back in one result rather than one page.
                        data.From(() => App.Get<StudentClient>()
                                .Query(Array.Empty<StudentStatus>(), null, App.Settings.Account.SchoolId,
                                    e =>
                                    {
                                        e.Search = Lang.All;
                                    }, e =>
                                    {
                                        e.Take = int.MaxValue;
                                    }))
                            .Map(m => m.Property<string>(Lang.FirstName, e => e.Account.FirstName)
                                .Property<string>(Lang.LastName, e => e.Account.LastName)
                                .Property<string>(Lang.Identity_Number, e => e.Account.Number)
                                .Property<string>(Lang.StudentNumber, e => e.Number)
                                .Property<Country>(Lang.Nationality, e => e.Account.Nationality)
                                .Property<DateTime?>(Lang.Birth_Date, e => e.Account.DateOfBirth)
                                .Property<string>(Lang.Birth_Place, e => e.Account.PlaceOfBirth)
                                .Property<string>(Lang.Phone, e => e.Account.Address.Phone)
                                .Property<string>(Lang.Email, e => e.Account.Email)
                                .Property<string>(Lang.Address, e => e.Account.Address.Street)
                                .Property<string>(Lang.Track, e => e.Academics.CurrentTrack)
                                .Property<string>(Lang.Groups, e => e.Academics.Groups));
                    });
            }));
        }

        void RestoreBackup_OnClick(object sender, RoutedEventArgs a)
        {
            // Only a button inside a backup row template has a BackupModel as its DataContext. Any
            // other sender returns without doing anything.
            if ((sender as FrameworkElement)?.DataContext is not BackupModel model)
                return;

            String title = Lang.Database_Backup;
            // Environment.NewLine fills the {0} placeholder and splits the warning over two lines.
            App.Ask(
                string.Format(Lang.All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_, Environment.NewLine),
                title, null, async () =>
                {
                    try
                    {
                        // The backup to restore is picked by CreatedOn, the same key that Delete
                        // and Download use.
                        await App.Get<BackupClient>().Restore(model.CreatedOn);
                        App.ShowSuccess(Lang.Backup_restored_successfully_);
                    }
                    catch (Exception e)
                    {
                        await App.ShowError(e);
                    }
                });
        }

        /// <summary>
        /// Deletes the backup behind the clicked row after confirmation. A failure is shown as an
        /// error dialog.
        /// </summary>
        void DeleteBackup_OnClick(object sender, RoutedEventArgs a)
        {
            if ((sender as FrameworkElement)?.DataContext is not BackupModel model)
                return;

            String title = Lang.Database_Backup;
            App.Ask(Lang.Are_you_sure_to_delete_this_backup_, title, null, async () =>
            {
                try
                {
                    await App.Get<BackupClient>().Delete(model.CreatedOn);
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
        }

        /// <summary>
        /// Asks before creating a new backup through BackupClient. A failure is shown as an error
        /// dialog.
        /// </summary>
        async void CreateBackup_OnClick(object sender, RoutedEventArgs a)
        {
            String title = Lang.Database_Backup;
            App.Ask(Lang.Are_you_sure_to_create_a_new_backup_, title, null, async () =>
            {
                try
                {
                    await App.Get<BackupClient>().Create();
                }
                catch (Exception e)
                {
                    await App.ShowError(e);
                }
            });
        }

        async void UploadBackup_OnClick(object sender, RoutedEventArgs a)
        {
            // The filter is the product extension, the same one that DownloadBackup_OnClick gives
            // to saved files, so a downloaded backup can be picked here again.
            var files = FileHelper.BrowseDocuments(Lang.Please_select_an_galneTra_backup_file_to_upload, null, null, false,
                "." + AssemblyHelper.AssemblyProduct);

            // A null result and an empty selection are both treated as nothing chosen, and the
            // handler stops before asking anything.
            if (files == null || files.IsEmpty())
                return;

            // Only the first selected file is used.
            Uri? file = files.FirstOrDefault();

            if (file == null)
                return;

            String title = Lang.Database_Backup;
            App.Ask(
                string.Format(Lang.All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_, Environment.NewLine),
                title, null, async () =>
                {
                    try
                    {
                        // This overload restores from a local file Uri, whereas
                        // RestoreBackup_OnClick restores a backup chosen by its CreatedOn value.
                        await App.Get<BackupClient>().Restore(file);
                    }
                    catch (Exception e)
                    {
                        await App.ShowError(e);
                    }
                });
        }

        async void DownloadBackup_OnClick(object sender, RoutedEventArgs a)
        {
            // The whole body is inside the try block, so errors from the folder dialog, path
            // building or download are shown to the user instead of being thrown out of an async
            // void method that nothing awaits.
            try
            {
                if ((sender as FrameworkElement)?.DataContext is not BackupModel model)
                    return;

                using var dialog = new System.Windows.Forms.FolderBrowserDialog();
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;

                var folder = dialog.SelectedPath;
                // The file name is CreatedOn converted to UTC and formatted as twelve digits with
                // the invariant culture, two digits each for year, month, day, hour, minute and
                // second, followed by the product extension. Converting to UTC makes the name the
                // same on machines in any time zone.
                var backupUri = new Uri(Path.Combine(folder,
                    $"{model.CreatedOn.ToUniversalTime().ToString("yyMMddHHmmss", CultureInfo.InvariantCulture)}"
                    + "." + AssemblyHelper.AssemblyProduct));

                await App.Get<BackupClient>().Download(model.CreatedOn, backupUri);
                // Opens the chosen folder with the downloaded file in it.
                FileHelper.OpenFolderWithFile(backupUri);

                // The message shows only the file name, not the folder path.
                App.ShowSuccess(string.Format(Lang.Backup_file_is_downloaded_to__0_, Path.GetFileName(backupUri.LocalPath)));
            }
            catch (Exception e)
            {
                await App.ShowError(e);
            }
        }

        /// <summary>
        /// Loads all backups into _backup_items through App.Run. When loading is done, the overlay
        /// shows Data if any item arrived and Empty otherwise. If loading fails, it shows Error
        /// with the exception message as its title.
        /// </summary>
        public void Refresh()
        {
            App.Run(_backup_items,
                () => App.Get<BackupClient>().All(),
                predicate: null!,
                done: () => _state.UxState = _backup_items.Items.Count > 0 ? UxState.Data : UxState.Empty,
                error: error =>
                {
                    _state.UxState = UxState.Error;
                    _state.TitleText = error.Message;
                });
        }
    }
}
