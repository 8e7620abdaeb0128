/*
 * Code-behind for a WPF view that lists database backups and lets the user create, restore,
 * delete, upload and download them through BackupPolicyClient. Row buttons carry a
 * BackupPolicyModel as their DataContext, and the handlers pattern-match it before acting. Create,
 * restore, delete and upload run only after App.Ask is confirmed, and each of them ends in Refresh
 * whether it succeeded or failed. Refresh reloads the list into _backup_items and sets _state to
 * Loaded, Empty or Error.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Security;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.Academics.WPF.Shared;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Identifier;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Backups;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using galneTra.Academics.WPF;
using static galneTra.Platform.Standard.Helpers.AssemblyHelper;

namespace galneTra.UI.Desktop.Platform.Data
{
	public partial class BackupsView : UserControl, IRefresh
	{
		public BackupsView()
		{
			InitializeComponent();
			WpfLogger.TrackPageView(this);

			// Must be reset every time view is rendered in case modal view
			// replaces dialog and changes the root container in the future
			var isLoaded = false;
			// The captured flag lets Refresh run only when the view is visible at its first
			// visibility change. The flag is set true after any change, so later changes never
			// reload.
			IsVisibleChanged += (_, _) =>
			{
				if (IsVisible && !isLoaded)
				{
					Refresh();
				}
				isLoaded = true;
			};
		}

		private void RestoreBackup_OnClick(object sender, RoutedEventArgs a)
		{
			// The handler is shared by row buttons, and a sender whose DataContext is not a
			// BackupPolicyModel is ignored.
			if (sender is not FrameworkElement { DataContext: BackupPolicyModel backupModel })
			{
				return;
			}

			// Communicate with user
			var title = R.Database_Backup;
			var message = string.Format(R.All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_, Environment.NewLine);
			// The backup is identified by its CreatedOn timestamp. The restore runs only inside
			// the confirmation callback.
			App.Ask(message, title, null, async () =>
			{
				try
				{
					// Restore backup
					await App.Get<BackupPolicyClient>().Restore(backupModel.CreatedOn);
					App.ShowSuccess(R.Backup_restored_successfully_);
				}
				catch (Exception ex)
				{
					await App.ShowError(ex);
				}
				finally
				{
					// Refresh in finally brings the list up to date whether the restore succeeded
					// or threw.
					Refresh();
				}
			});
		}

		private void DeleteBackup_OnClick(object sender, RoutedEventArgs a)
		{
			if (sender is not FrameworkElement { DataContext: BackupPolicyModel backupModel })
			{
				return;
			}

			// Communicate with user
			var title = R.Database_Backup;
			App.Ask(R.Are_you_sure_to_delete_this_backup_, title, null, async () =>
			{
				try
				{
					// Delete backup
					await App.Get<BackupPolicyClient>().Delete(backupModel.CreatedOn);
				}
				catch (Exception ex)
				{
					await App.ShowError(ex);
				}
				finally
				{
					Refresh();
				}
			});
		}

		private async void CreateBackup_OnClick(object sender, RoutedEventArgs a)
		{
			// Communicate with user
			var title = R.Database_Backup;
			App.Ask(R.Are_you_sure_to_create_a_new_backup_, title, null, async () =>
			{
				try
				{
					// Create backup
					await App.Get<BackupPolicyClient>().Create();
				}
				catch (Exception ex)
				{
					await App.ShowError(ex);
				}
				finally
				{
					Refresh();
				}
			});
		}

		private async void UploadBackup_OnClick(object sender, RoutedEventArgs a)
		{
			var fileUri = FileHelper.BrowseDocuments(R.Please_select_an_galneTra_backup_file_to_upload,
				extensions: ["." + AssemblyProduct]);
			// An empty or null selection returns before any prompt. Only the first selected file
			// is used.
			if (fileUri == null || fileUri.IsEmpty())
			{
				return;
			}

			var file = fileUri.FirstOrDefault();
			if (file == null)
			{
				return;
			}

			// Communicate with user
			var title = R.Database_Backup;
			// Uploading restores from the chosen file, so it uses the same data-replacement
			// warning as restoring a listed backup.
			var message = string.Format(R.All_existing_data_will_be_deleted_and_replaced_with_this_backup_data__0_Are_you_sure_to_continue_, Environment.NewLine);
			App.Ask(message, title, null, async () =>
			{
				try
				{
					// Restore
					await App.Get<BackupPolicyClient>().Restore(file);
				}
				catch (Exception ex)
				{
					await App.ShowError(ex);
				}
				finally
				{
					Refresh();
				}
			});
		}

		private async void DownloadBackup_OnClick(object sender, RoutedEventArgs a)
		{
			try
			{
				if (sender is not FrameworkElement { DataContext: BackupPolicyModel backupModel })
				{
					return;
				}

				// Download has no confirmation step and no Refresh. It only writes a local file
				// into the folder the user picks.
				using var dialog = new System.Windows.Forms.FolderBrowserDialog();
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}

				// Download backup
				var backupUri = new Uri($"{Path.Combine(dialog.SelectedPath, backupModel.CreatedOn.ToUniversalTime().ToString("yyMMddHHmmss", CultureInfo.InvariantCulture))}.{AssemblyProduct}");
				// The target name above is the backup's UTC creation time as two-digit year,
				// month, day, hour, minute and second, with the product name as the extension. The
				// invariant culture keeps the digits fixed regardless of the user's locale.
				await App.Get<BackupPolicyClient>().Download(backupModel.CreatedOn, backupUri);

				// Open backup file directory
				backupUri.OpenFolderWithFile();

				// Communicate with user
				App.ShowSuccess(string.Format(R.Backup_file_is_downloaded_to__0_, Path.GetFileName(backupUri.LocalPath)));
			}
			catch (Exception ex)
			{
				// Failures from the folder dialog, the download or opening the folder are shown to
				// the user instead of escaping the async void handler.
				await App.ShowError(ex);
			}
		}

		public void Refresh()
		{
			// App.Run loads All() into _backup_items. The success callback reads the item count
			// afterwards to choose Loaded or Empty, and the error callback copies the error's
			// title and detail into _state for display.
			App.Run(_backup_items,
				() => App.Get<BackupPolicyClient>().All(),
				null, null, null,
				_ =>
				{
					_state.UxState = _backup_items.Items.Count > 0 ? UxState.Loaded : UxState.Empty;
				},
				error =>
				{
					_state.UxState = UxState.Error;
					_state.TitleText = error.Title;
					_state.DescriptionText = error.Detail;
				});
		}
	}
}
