using System.Diagnostics;
using System.Reactive.Subjects;
using System.Reflection;
using galneTra.Academics.WPF.Shared.Logging;

namespace galneTra.UI.Desktop.Shared.Extensions.ReleaseUpdates
{
	/// <summary>
	/// Store-backed updater that reaches Windows.Services.Store only through reflection, so it
	/// builds without a WinRT reference. Any failure is logged and reported as "no update" rather
	/// than thrown.
	/// </summary>
	public sealed class UwpUpdater : IUpdater
	{
		/// <summary>
		/// Observable that emits download progress as an integer (0-100)
		/// This mirrors the VelopackUpdater.ProgressObservable pattern for consumers.
		/// </summary>
		public IObservable<int> ProgressObservable =>
			_progressSubject;

		private readonly Subject<int> _progressSubject =
			new();

		/// <summary>
		/// UWP Store context instance (Windows.Services.Store.StoreContext)
		/// </summary>
		private object? _storeContext;

		/// <summary>
		/// Track whether an update is available
		/// </summary>
		private bool _hasUpdate;

		/// <summary>
		/// Internal constant for StoreContext type name
		/// </summary>
		private const string _storeContextTypeName = "Windows.Services.Store.StoreContext, Windows.Services.Store, ContentType=WindowsRuntime";

		public async Task<bool> CheckForUpdateAsync(CancellationToken token)
		{
			try
			{
				// Throws ArgumentNullException when no store context can be created; the general
				// catch below turns that into a false result.
				EnsureStoreContext();

				WpfLogger.Info("UwpUpdater", "Checking for UWP/Store update");

				var updates =
					await GetAppAndOptionalStorePackageUpdatesAsync(token);

				// A null list (any lookup failure) and an empty list both count as no update.
				if (updates is { Count: > 0 })
				{
					WpfLogger.TrackEvent(
						"UwpUpdater",
						"UwpUpdater",
						("UpdatesAvailable", updates.Count.ToString()));

					return true;
				}

				WpfLogger.Info("UwpUpdater", "No UWP/Store updates available");
			}
			catch (System.Runtime.InteropServices.COMException ex) when (ex.HResult == unchecked((int)0x80860001))
			{
				// This error code (0x80860001) indicates the Store API is not available to the app
				WpfLogger.Info("UwpUpdater", "Store API not available - app may not be running as MSIX package",
					("HResult", ex.HResult.ToString("X8")));
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		// Required for UWP update
		public async Task<bool> UpdateAsync(
			CancellationToken token)
		{
			try
			{
				EnsureStoreContext();

				var updates =
					await GetAppAndOptionalStorePackageUpdatesAsync(token);

				if (updates is { Count: > 0 })
				{
					WpfLogger.Info("UwpUpdater", "Downloading UWP/Store updates",
						("Count", updates.Count.ToString()));

					var result =
						await RequestDownloadAndInstallStorePackageUpdatesAsync(
							updates, token);

					if (result)
					{
						// Set only after the Store reports the Completed state, so ShouldUpdate
						// stays false after a failed or cancelled install.
						_hasUpdate = true;
						WpfLogger.TrackEvent("UwpUpdater", "UwpUpdater", ("UpdateInstalled", "true"));
						return true;
					}

					WpfLogger.Info("UwpUpdater", "UWP/Store update may have failed or was cancelled");
				}
				else
				{
					WpfLogger.Info("UwpUpdater", "No UWP/Store updates to install");
				}
			}
			catch (System.Runtime.InteropServices.COMException ex) when (ex.HResult == unchecked((int)0x80860001))
			{
				WpfLogger.Info("UwpUpdater", "Store API not available for updates - app may not be running as MSIX package",
					("HResult", ex.HResult.ToString("X8")));
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		// UWP apps restart via normal Windows restart
		public void Restart()
		{
			// Starts a second copy of the current executable and then exits this process; if the
			// module path cannot be read, nothing happens.
			var path = Process
				.GetCurrentProcess()
				.MainModule?.FileName;

			if (!string.IsNullOrEmpty(path))
			{
				Process.Start(path);
				Environment.Exit(0);
			}
		}

		public bool ShouldUpdate()
		{
			return _hasUpdate;
		}

		public void HandleLifecycleEvents()
		{
			WpfLogger.Info("UwpUpdater", "UWP lifecycle events are managed by the Microsoft Store");
		}

		public void StartBackgroundUpdateWatch(CancellationToken token)
		{
		}

		/// <summary>
		/// Ensure that the Store context is available
		/// This method requires Windows.Services.Store assembly to be available
		/// In a UWP/MSIX environment, add a reference to Windows.Services.Store.dll
		/// </summary>
		private void EnsureStoreContext()
		{
			// The context is fetched once and cached; after a failed attempt it stays null, so the
			// next call tries again.
			if (_storeContext != null)
				return;

			try
			{
				var storeContextType =
					Type.GetType(_storeContextTypeName);

				if (storeContextType == null)
				{
					WpfLogger.Info("UwpUpdater", "StoreContext type not found - Windows.Services.Store may not be available");
					return;
				}

				// GetDefault is a static method on StoreContext
				var getDefaultMethod =
					storeContextType.GetMethod(
						"GetDefault",
						BindingFlags.Public | BindingFlags.Static);

				if (getDefaultMethod == null)
				{
					WpfLogger.Info("UwpUpdater", "StoreContext.GetDefault method not found");
					return;
				}

				_storeContext = getDefaultMethod.Invoke(null, null);
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			// Reached on every failure path above as well, so callers only continue with a
			// non-null context.
			ArgumentNullException.ThrowIfNull(
				_storeContext,
				nameof(_storeContext));
		}

		/// <summary>
		/// Get available updates (both app and optional store package updates)
		/// </summary>
		private async Task<System.Collections.IList?> GetAppAndOptionalStorePackageUpdatesAsync(
			CancellationToken token)
		{
			if (_storeContext == null)
				return null;

			try
			{
				// GetMethod by name alone; a second overload with the same name would make this
				// throw AmbiguousMatchException, which the catch logs.
				var method =
					_storeContext.GetType()
						.GetMethod(
							"GetAppAndOptionalStorePackageUpdatesAsync");

				if (method == null)
				{
					WpfLogger.Info("UwpUpdater", "GetAppAndOptionalStorePackageUpdatesAsync method not found");
					return null;
				}

				// Call the method which returns IAsyncOperation<IReadOnlyList<StorePackageUpdate>>
				var asyncOperation =
					method.Invoke(_storeContext, null);

				if (asyncOperation == null)
					return null;

				// The AsTask<T> extension method should be available, but we need to call it via reflection
				// since we can't reference Windows.Services.Store directly
				return await ConvertAsyncOperationToTask<System.Collections.IList>(asyncOperation, token);
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return null;
		}

		/// <summary>
		/// Request download and install of updates
		/// </summary>
		private async Task<bool> RequestDownloadAndInstallStorePackageUpdatesAsync(
			System.Collections.IList updates,
			CancellationToken token)
		{
			if (_storeContext == null || updates == null)
				return false;

			try
			{
				var method =
					_storeContext.GetType()
						.GetMethod(
							"RequestDownloadAndInstallStorePackageUpdatesAsync");

				if (method == null)
				{
					WpfLogger.Info("UwpUpdater", "RequestDownloadAndInstallStorePackageUpdatesAsync method not found");
					return false;
				}

				// Call the method which returns IAsyncOperation<StorePackageUpdateResult>
				var asyncOperation =
					method.Invoke(_storeContext, [updates]);

				if (asyncOperation == null)
					return false;

				// Set up progress reporting if available
				SetupProgressHandler(asyncOperation);

				var result =
					await ConvertAsyncOperationToTask<object>(
						asyncOperation, token);

				if (result == null)
					return false;

				// StorePackageUpdateResult has an OverallState property of type StorePackageUpdateState
				// StorePackageUpdateState.Completed = 3
				var overallStateProp =
					result.GetType()
						.GetProperty("OverallState");

				if (overallStateProp != null)
				{
					var state =
						overallStateProp.GetValue(result);

					// The state is compared as an integer against the Completed value noted above;
					// any other state, or a missing property, gives false.
					if (
						state != null &&
						Convert.ToInt32(state) == 3) // Completed state
					{
						return true;
					}

					WpfLogger.Info("UwpUpdater", "UWP/Store update state",
						("State", state?.ToString() ?? "unknown"));
				}
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return false;
		}

		/// <summary>
		/// Set up progress reporting handler if the SDK provides it
		/// </summary>
		private void SetupProgressHandler(object a)
		{
		}

		/// <summary>
		/// Convert IAsyncOperation to a Task using reflection
		/// This is needed because we can't directly reference Windows.Services.Store
		/// </summary>
		private async Task<T?> ConvertAsyncOperationToTask<T>(
			object asyncOperation,
			CancellationToken token)
		{
			try
			{
				// Try to find AsTask extension method via reflection
				// This would be available in a UWP project with Microsoft.Windows.SDK.Contracts reference
				var winRtExtensions = Type.GetType("System.WindowsRuntimeSystemExtensions, System.Runtime.WindowsRuntime");

				// When the WinRT extensions assembly cannot be resolved, the method falls through
				// to the GetAwaiter polling path below.
				if (winRtExtensions != null)
				{
					var asTaskMethods =
						winRtExtensions.GetMethods(
							BindingFlags.Public | BindingFlags.Static);

					foreach (var method in asTaskMethods)
					{
						if (method.Name == "AsTask" &&
						    method.IsGenericMethod)
						{
							var parameters =
								method.GetParameters();

							// Try both signatures: AsTask<T>(IAsyncOperation<T>, CancellationToken) and AsTask<T>(IAsyncOperation<T>)
							if (parameters.Length >= 1)
							{
								try
								{
									// Extract the result type from IAsyncOperation<T>
									var asyncOperationType =
										asyncOperation.GetType();

									// typeof(T) is only the fallback; AsTask must be closed over
									// the operation's real result type, or MakeGenericMethod and
									// Invoke fail.
									var resultType =
										typeof(T);

									// Try to get the actual result type from the IAsyncOperation<T> by checking interfaces
									foreach (var iface in asyncOperationType.GetInterfaces())
									{
										if (
											iface.IsGenericType &&
											iface.Name
												.StartsWith("IAsyncOperation")) // IAsyncOperation`1
										{
											var genericArgs =
												iface
													.GetGenericArguments();

											if (genericArgs.Length >
											    0)
											{
												resultType = genericArgs[0];

												break;
											}
										}
									}

									var genericMethod =
										method.MakeGenericMethod(
											resultType);

									// Invoke with CancellationToken if method has 2 parameters, otherwise just the operation
									object? task =
										parameters.Length == 1
											? genericMethod.Invoke(null,
												[asyncOperation])
											: genericMethod.Invoke(null,
												[asyncOperation, token]);

									// The result might be a Task<T>, so we need to await it
									if (task is Task taskObj)
									{
										await taskObj;

										// Get the Result property
										var resultProp =
											taskObj.GetType()
												.GetProperty("Result");

										if (resultProp != null)
										{
											var result =
												resultProp.GetValue(
													taskObj);

											// The cast throws if the result is not a T; that
											// exception is swallowed by the empty catch, so the
											// next AsTask overload is tried.
											return (T?)result;
										}
									}
								}
								catch
								{
									// If AsTask fails with this signature, try next method
								}
							}
						}
					}
				}

				// Alternative: Use GetAwaiter and manual awaiting
				var getAwaiterMethod =
					asyncOperation.GetType()
						.GetMethod("GetAwaiter");

				if (getAwaiterMethod != null)
				{
					var awaiter =
						getAwaiterMethod.Invoke(asyncOperation, null);

					if (awaiter != null)
					{
						// Get the result via GetResult
						var getResultMethod =
							awaiter.GetType()
								.GetMethod("GetResult");

						if (getResultMethod != null)
						{
							// Wait for completion with cancellation support
							var isCompletedProp =
								awaiter.GetType()
									.GetProperty("IsCompleted");

							// Polls every 100 ms until completion. Cancellation raises
							// OperationCanceledException, which the outer catch logs, and the
							// method returns default.
							while (isCompletedProp != null &&
							       !(bool)isCompletedProp.GetValue(awaiter)!)
							{
								token.ThrowIfCancellationRequested();

								await Task.Delay(100, token);
							}

							var result =
								getResultMethod.Invoke(awaiter, null);

							return (T?)result;
						}
					}
				}
			}
			catch (Exception ex)
			{
				WpfLogger.Log(ex);
			}

			return default;
		}
	}
}
