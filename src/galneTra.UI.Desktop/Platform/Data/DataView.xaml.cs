/*
 * Code-behind for a WPF view that resets all school data, opens the student import and export
 * forms, and lists data records for the workspace. Deleting nests callbacks: the flyout closes,
 * App.Ask confirms, the form closes, and a progress dialog shows a timed bar while
 * SchoolClient.ResetData runs. After the reset, the UI thread clears the in-memory cache and
 * reloads the account. Refresh loads DataClient.All into _items and sets _state, and the
 * constructor triggers it at the first visibility change.
 */
using galneTra.Academics.ViewModels;
using galneTra.Academics.ViewModels.Resources;
using galneTra.App.Sdk.Schools;
using galneTra.UI.Desktop.Shared.Components.Controls;
using galneTra.UI.Desktop.Shared.ViewModels.Enums;
using galneTra.Academics.WPF.Exports;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Platform.Standard;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Shared.Enums;
using galneTra.Platform.ViewModels.Security.Accounts.Forms;
using galneTra.Platform.ViewModels.Shared;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace galneTra.UI.Desktop.Platform.Data
{
	public partial class DataView : UserControl, IRefresh
	{
		public DataView()
		{
			InitializeComponent();
			WpfLogger.TrackPageView(this);

			// Must be reset every time view is rendered in case modal view
			// replaces dialog and changes the root container in the future
			var isLoaded = false;
			IsVisibleChanged += (_, _) =>
			{
				if (IsVisible && !isLoaded)
				{
					Refresh();
				}
				isLoaded = true;
			};
		}

		private void DeleteData_OnClick(object sender, RoutedEventArgs a)
		{
			WpfLogger.TrackClick(this);

			// Communicate with user
			App.CloseFlyout(() =>
			{
				// The title is null, and the confirm button is labelled with Lang.Delete in upper
				// case.
				App.Ask(R.DatabaseView_All_data_will_be_deleted__are_you_sure_to_continue__, null,
					Lang.Delete.ToUpper(), async () =>
					{
						try
						{
							// Close dialog view
							App.CloseForm(this);

							// Reset database
							App.ShowProgress(async controller =>
							{
								// Fake progress bar
								var progressTask = Task.Run(async () =>
								{
									// The simulated bar adds one percent every 1.5 seconds and
									// stops at 98, so from 0 it holds at 98 after about 147
									// seconds. The loop ends only when the code below sets
									// Progress to 100.
									while (controller.Progress < 100)
									{
										if (controller.Progress < 98)
										{
											controller.Progress += 1;
										}

										await Task.Delay(1500);
									}
								});

								// Real progress
								var resetDataTask = App.Get<SchoolClient>().ResetData(App.Settings.Workspace.SchoolId);
								// WhenAny is repeated until the task it returns is resetDataTask,
								// so the code continues only once the reset itself has completed.
								for (Task firstTask = null; firstTask != resetDataTask;)
								{
									firstTask = await Task.WhenAny(progressTask, resetDataTask);
								}
								try
								{
									// Awaiting the finished task rethrows its exception. Setting
									// Progress to 100 first lets the timer loop end before the
									// error is shown.
									await resetDataTask;
								}
								catch (Exception ex)
								{
									controller.Progress = 100;
									await App.ShowError(ex);
									return;
								}

								// After database is reset
								await Dispatcher.InvokeAsync(async () =>
								{
									// This runs on the UI dispatcher, and setting 100 also ends
									// the timer loop. The cache is cleared so entries read before
									// the reset are not reused, and then the account is reloaded.
									controller.Progress = 100;
									App.ShowSuccess(R.DatabaseView_All_data_is_deleted_successfully_);

									// Clear cached data
									App.Get<IMemoryCache>().Clear();
									await App.UpdateAccount();
								});
							}, null, null, R.Deleting_data___);
						}
						catch (Exception ex)
						{
							// This catches failures from closing the form or starting the progress
							// dialog. Reset errors are handled inside the progress callback.
							await App.ShowError(ex);
						}
					});
			});
		}

		private async void Import_data_OnClick(object sender, RoutedEventArgs a)
		{
			WpfLogger.TrackClick(this);

			// Show import dialog
			var importer = new ImportStudents();
			try
			{
				// Present form
				await App.ShowForm(importer, _ =>
				{
				});
			}
			finally
			{
				// The importer is disposed whether ShowForm returns or throws. The form's result
				// callback is empty.
				importer?.Dispose();
			}
		}

		private async void Export_data_OnClick(object sender, RoutedEventArgs a)
		{
			WpfLogger.TrackClick(this);

			// Show export dialog
			await App.ShowForm(new ExportTo(exporter =>
				exporter.WithData(async x =>
				{
					// The export gets the organization's school data plus a student sheet, with
					// one column per Property label below.
					x.Add(await App.Get<galneTra.App.Sdk.Schools.SchoolClient>().ByOrganization(App.Settings.Workspace.Account.OrganizationId));
				})
				.Add<galneTra.Academics.ViewModels.Students.StudentModel>(data => data
					.From(() => App.Get<galneTra.App.Sdk.Schools.StudentClient>().Query(null, q =>
					{
						// Take is int.MaxValue and Search is Lang.All, so all students of the
						// current school are exported in a single query.
						q.SchoolId = App.Settings.Workspace.SchoolId;
						q.Search = Lang.All;
						q.Take = int.MaxValue;
					}))
					.Map(m => m
						.Property(galneTra.Academics.ViewModels.Resources.R.First_Name, e => e.Account.FirstName)
						.Property(galneTra.Academics.ViewModels.Resources.R.Last_Name, e => e.Account.LastName)
						.Property(galneTra.Academics.ViewModels.Resources.R.Identity_Number, e => e.Account.Number)
						.Property(galneTra.Academics.ViewModels.Resources.R.StudentNumber, e => e.Number)
						.Property(galneTra.Academics.ViewModels.Resources.R.Nationality, e => e.Account.Nationality)
						.Property(galneTra.Academics.ViewModels.Resources.R.Birth_Date, e => e.Account.DateOfBirth)
						.Property(galneTra.Academics.ViewModels.Resources.R.Birth_Place, e => e.Account.PlaceOfBirth)
						.Property(galneTra.Academics.ViewModels.Resources.R.Phone, e => e.Account.Address.Phone)
						.Property(galneTra.Academics.ViewModels.Resources.R.Email, e => e.Account.Email)
						.Property(galneTra.Academics.ViewModels.Resources.R.Address, e => e.Account.Address.Street)
						.Property(galneTra.Academics.ViewModels.Resources.R.Track, e => e.Academics.CurrentTrack)
						.Property(galneTra.Academics.ViewModels.Resources.R.Groups, e => e.Academics.Groups)
					)
					)));
		}

		public void Refresh()
		{
			// The workspace Id is assigned to the query's OrganizationId filter. The callbacks set
			// _state in the same way as the backup list.
			App.Run(_items,
				() => App.Get<DataClient>().All(e => e.OrganizationId = App.Settings.Workspace.Id),
				null, null, null,
				_ =>
				{
					_state.UxState = _items.Items.Count > 0 ? UxState.Loaded : UxState.Empty;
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
