/*
 * Checks a web release feed for newer versions through Velopack, downloads them while reporting
 * progress, and applies them after the user agrees to restart. CheckForUpdateAsync and UpdateAsync
 * both store the found release in _updateInfo. Restart, ShouldUpdate and the background watch
 * later read it. The background watch calls UpdateAsync and then Restart on a timer.
 * HandleLifecycleEvents registers the install, update and uninstall hooks.
 */
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reflection;
using System.Windows.Threading;
using galneTra.Academics.ViewModels.Resources;
using galneTra.Academics.WPF.Shared.Logging;
using galneTra.Academics.WPF.Shared.Server;
using galneTra.Platform.Standard.Constructs.Async;
using Velopack;
using Velopack.Sources;

namespace galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates
{
	public sealed class VelopackUpdater : IUpdater
	{
		/// <summary>
		/// The manager is built on first use from UpdateSetting.UpdateUrl, fetched through
		/// _downloader, and with downgrades disabled.
		/// </summary>
		private readonly Lazy<UpdateManager>
			_updateManagerLazy;

		/// <summary>
		/// Observable that emits download progress as an integer (0-100)
		/// </summary>
		public IObservable<int> ProgressObservable =>
			_progressSubject;

		private UpdateManager UpdateManager =>
			_updateManagerLazy.Value;

		private readonly UpdateSetting _updateSetting =
			new();

		/// <summary>
		/// Serializes UpdateAsync so the background watch and any other caller never check and
		/// download at the same time.
		/// </summary>
		private readonly AsyncLock _updateLock =
			new();

		private readonly ChunkedDownloader _downloader =
			new();

		private readonly Subject<int> _progressSubject =
			new();

		/// <summary>
		/// Null means the last check found no update or has not run yet.
		/// </summary>
		private UpdateInfo?
			_updateInfo;

		public VelopackUpdater()
		{
			_updateManagerLazy =
				new Lazy<UpdateManager>(() =>
				{
					return new(
						new SimpleWebSource(
							UpdateSetting.UpdateUrl, _downloader),
						new UpdateOptions()
						{
							AllowVersionDowngrade = false
						});
				});
		}

		public async Task<bool> CheckForUpdateAsync(
			CancellationToken token)
		{
			try
			{
				// The token only cancels before the work starts, since CheckForUpdatesAsync
				// receives no token.
				var result =
					await Task.Run(async () =>
					{
						_updateInfo =
							await UpdateManager
								.CheckForUpdatesAsync();

						return _updateInfo != null;
					}, token);

				return result;
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		public async Task<bool> UpdateAsync(
			CancellationToken token)
		{
			// The lock is taken outside the try, so cancellation while waiting for it reaches the
			// caller. Inside the try, failures during the check or download, including
			// cancellation, are logged and give false.
			await using var _ =
				await _updateLock.LockAsync(
					token);

			try
			{
				WpfLogger.Info(
					"VelopackUpdater",
					"Checking for update",
					("Application",
						Assembly.GetExecutingAssembly()
							.FullName));

				_updateInfo =
					await
						UpdateManager
							.CheckForUpdatesAsync();

				if (_updateInfo is not null)
				{
					WpfLogger.TrackEvent(
						"VelopackUpdater",
						"VelopackUpdater",
						("TargetVersion",
							_updateInfo.TargetFullRelease.Version?.ToString() ?? "unknown"));

					await UpdateManager.DownloadUpdatesAsync(
						_updateInfo,
						p =>
						{
							// Emit progress to observers
							_progressSubject.OnNext(p);
						},
						token);

					// True means the update is downloaded but not yet applied; Restart applies it.
					return true;
				}

				WpfLogger.Info(
					"VelopackUpdater",
					"Up to Date",
					("CurrentVersion",
						UpdateManager.CurrentVersion?.ToString() ?? "unknown"));
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		public void Restart()
		{
			// With a pending release the user is asked before anything happens. Otherwise the
			// current executable is relaunched and this process exits.
			if (_updateInfo != null)
			{
				WpfLogger.TrackSucess("Restart Application To Apply Updates",
										_updateInfo.TargetFullRelease.Version?.ToString() ?? "unknown");

				// The prompt goes to the UI dispatcher, also when the background watch calls this.
				System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
				{
					App.Ask(
						string.Format(R.New_updates_are_available__0_Restart_galneTra_to_apply_updates_, Environment.NewLine),
						$"{galneTra.Platform.Standard.Lang.AppName} v{_updateInfo.TargetFullRelease?.Version?.ToString() ?? "unknown"}",
						R.Restart.ToUpper(),
						() =>
						{
							WpfLogger.Info("VelopackUpdater",
									"Restart Application To Apply Updates");

							// Reads _updateInfo at the moment the user confirms, not when the
							// prompt was posted.
							UpdateManager
								?.ApplyUpdatesAndRestart(_updateInfo);
						});
				});

				return;
			}

			var path =
				Process
					.GetCurrentProcess()
					.MainModule
					?.FileName;

			if (!string.IsNullOrEmpty(path))
			{
				Process.Start(path);

				Environment.Exit(0);
			}
		}

		public bool ShouldUpdate()
		{
			try
			{
				return _updateInfo != null;
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		public void HandleLifecycleEvents()
		{
			try
			{
				// Each callback swallows its own exceptions, so a failing telemetry call cannot
				// break the lifecycle hook.
				VelopackApp.Build()
					// First Time this version is executed.
					.OnFirstRun(v =>
					{
						try
						{
							WpfLogger.TrackSucess("onInitialInstall",
												   v.ToString());
						}
						catch
						{
						}
					})
					// App is executed and app was last executed from a different version. (App Updated)
					.OnAfterUpdateFastCallback(v =>
					{
						try
						{
							// CurrentDispatcher is the dispatcher of the thread running this
							// callback.
							Dispatcher.CurrentDispatcher.InvokeAsync(() =>
							{
								App.ShowToast(string.Format(R.galneTra_updated_to_version__0__successfully_, v), false);
							});

							WpfLogger.TrackSucess("onAppUpdate",
												   v.ToString());
						}
						catch
						{
						}
					})
					// App is executed before uninstall.
					.OnBeforeUninstallFastCallback(v =>
					{
						try
						{
							WpfLogger.TrackSucess("onAppUninstall",
												   v.ToString());

							WpfLogger.Push();
						}
						catch
						{
						}
					})
					// Execute it!
					.Run();
			}
			catch (Exception ex)
			{
				WpfLogger.Fatal(ex);
			}
		}

		private Thread?
			_thread;

		public void StartBackgroundUpdateWatch(
			CancellationToken token)
		{
			// An async lambda becomes async void, so the thread ends at its first await and the
			// loop continues on pool threads. Cancellation from UpdateAsync is caught in the loop.
			_thread = new Thread(async () =>
			{
				// Waits 5 minutes after start before the first check. Cancellation during this
				// wait ends the watch.
				try
				{
					await
						Task
							.Delay(
								TimeSpan
									.FromMinutes(
										5),
								token);
				}
				catch (OperationCanceledException)
				{
					return;
				}

				while (!token.IsCancellationRequested)
				{
					try
					{
						if (await
						    UpdateAsync(
							    token))
						{
							// Restart only posts the prompt and returns, so the loop keeps going.
							// If the prompt is declined, the next cycle checks, downloads and
							// prompts again.
							Restart();
						}
					}
					catch (OperationCanceledException)
					{
					}
					finally
					{
						try
						{
							// Cancellation during this wait is swallowed; the loop condition then
							// ends the watch.
							await
								Task
									.Delay(
										TimeSpan
											.FromMinutes(
												_updateSetting
													.UpdateFrequencyMnt),
										token);
						}
						catch
						{
						}
					}
				}
			})
			{
				IsBackground = true,
				Priority = ThreadPriority.Lowest
			};

			_thread.Start();
		}
	}
}
