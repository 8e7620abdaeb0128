/*
 * The abstract controller serves public app settings, writes config items, reloads settings on
 * demand, and answers liveness and readiness probes. Get maps BusinessSetting, plus the public
 * keys from AuthSetting and BillingSetting, into a SettingsModel. It adds a host and process
 * diagnostics dump only when SettingBase.IsDev is true. Update calls settingsService.Reload after
 * each add or update, so a stored value takes effect straight away. Ready treats any repository
 * failure as not ready.
 */
using galneTra.Platform.Standard.Constructs.API;
using galneTra.Platform.Standard.Extensions;
using galneTra.Platform.Standard.Models;
using galneTra.Platform.Standard.Models.Definition.Entities;
using galneTra.Platform.Standard.Models.Definition.Shared;
using galneTra.Platform.Standard.Models.Settings;
using galneTra.Platform.Standard.Models.Shared;
using Metalface.AspNetCore.ServerTiming;
using galneTra.Platform.Models.Finance.Settings;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

using Constructs = galneTra.Platform.Standard.Constructs;
using Lang = galneTra.Platform.Standard.Lang;




namespace galneTra.Platform.Configs
{
	public abstract class SettingController(
		IHostEnvironment environment, BusinessSetting businessSetting,
		SettingsService settingsService, AuthSetting authSetting, BillingSetting billingSetting,
		Constructs.Types.Factory factory,
		IRepository<ConfigItem> repository, IServerTimingRecorder? serverTiming = null
	) : GenericController(factory)
	{
		[AllowAnonymous]
		public IActionResult Get([FromServices] IConfiguration configuration)
		{
			// Builds the diagnostics dump from every configuration key and value, DNS data for the
			// local host name, process memory figures and runtime details.
			Dictionary<string, object> Settings()
			{
				using var process = Process.GetCurrentProcess();
				string hostName = Dns.GetHostName();
				var hostEntry = Dns.GetHostEntry(hostName);
				var configDict = new Dictionary<string, string?>();
				// Section entries without their own value come through with a null Value, which is
				// why the dictionary holds string?.
				foreach (var sec in configuration.AsEnumerable()) configDict[sec.Key] = sec.Value;
				return new Dictionary<string, object>
					{
						["Config"] = configDict,
						["Dns"] = new Dictionary<string, object>
						{
							["hostName"] = hostName,
							["HostEntry"] = new Dictionary<string, object>
							{
								["Aliases"] = hostEntry.Aliases,
								["AddressList"] = hostEntry.AddressList.Select(i => i.ToString()).ToArray(),
							},
						},
						["process"] = new Dictionary<string, object>
						{
							["Id"] = process.Id,
							["ProcessName"] = process.ProcessName,
							["MachineName"] = process.MachineName,
							["MaxWorkingSet"] = process.MaxWorkingSet.ToInt64(),
							["MinWorkingSet"] = process.MinWorkingSet.ToInt64(),
							["PagedMemorySize64"] = process.PagedMemorySize64, ["PeakWorkingSet64"] = process.PeakWorkingSet64,
							["PrivateMemorySize64"] = process.PrivateMemorySize64, ["StartTime"] = process.StartTime,
							["FrameworkDescription"] = RuntimeInformation.FrameworkDescription, ["OSDescription"] = RuntimeInformation.OSDescription,
							["OSArchitecture"] = RuntimeInformation.OSArchitecture, ["GetRuntimeDirectory"] = RuntimeEnvironment.GetRuntimeDirectory()
						}, ["EnvironmentName"] = environment.EnvironmentName
					};
			}
			return OkAt(
				Map<SettingsModel>(
					businessSetting, new()
					{
						Keys = new() { Facebook = authSetting.Facebook.Key, Google = authSetting.Google.Key, Stripe = billingSetting.Stripe.Key },
						Settings = SettingBase.IsDev ? Settings() : null,
						PrivacyPolicyText = businessSetting.PrivacyPolicyText, TermsOfServiceText = businessSetting.TermsOfServiceText
					}
				));
		}// Get


		/// <summary>
		/// NonAction keeps MVC from routing this method, so a derived controller must call it from
		/// its own action.
		/// </summary>
		[NonAction]
		public async Task<IActionResult> Update(string key, string value,
			CancellationToken token)
		{
			var entry = await repository.FirstOrDefaultAsync(e => e.Key == key, token);
			// With no row for the key, the item is inserted and the response is Created, carrying
			// the key.
			if (entry == null)
			{
				entry = new ConfigItem { Key = key, Value = value };
				await repository.AddAsync(entry, token);
				settingsService.Reload();
				return this.CreatedAt(entry.Key, null);
			};
			// The replacement item reuses the found Id, so the existing row is overwritten rather
			// than a second row being added for the key.
			await repository.UpdateAsync(new ConfigItem()
			{
				Id = entry.Id, Key = key, Value = value
			}, token).Throw();
			settingsService.Reload();
			return OkAt(new {
				entry.Key, Value = value
			});
		}// Update


		[HttpPost]
		public IActionResult Reload()
		{
			// serverTiming is optional, and when it is null the reload runs without being timed.
			serverTiming?.BeginRecord(nameof(Reload));
			settingsService.Reload();
			serverTiming?.EndRecord();
			return Ok;
		}// Reload



		/// <summary>
		/// Liveness returns "True" without touching storage, so it succeeds even when the
		/// repository is down.
		/// </summary>
		[AllowAnonymous, HttpGet("/api/live"), HttpHead("/api/live")]
		public IActionResult Live() => Text(true.ToString());


		[AllowAnonymous, HttpGet("/api/ready")]
		public async Task<IActionResult> Ready(CancellationToken token)
		{
			// Any exception from the repository query, of whatever type, becomes a 503 carrying
			// the localized not-ready message.
			try { await repository.AnyAsync(token); return Text(true.ToString()); }
			catch
			{
				return new Standard.Models.Error(Lang.The_server_is_not_ready)
				{ Status = HttpStatusCode.ServiceUnavailable };
			}
		}//Ready
	}//class
}//namespace
